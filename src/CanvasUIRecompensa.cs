/*
 * Turns reward amounts and cards into child objects of this canvas, each named as its label and
 * count: the amounts first, in closedList order, then the cards.
 */
using System.Collections.Generic;
using UnityEngine;

public class CanvasUIRecompensa : MonoBehaviour
{
	// what each amount gives, in the closed list's order
	private string[] closedList = new string[]{ "money", "gold", "amount3", "amount4", "amount5", "amount6", "tickets", "ticketsEvent", "amount9" };

	public void CreateSortedCardsFromClosedList (int money, int gold, int amount3, int amount4, int amount5, int amount6, int tickets, int ticketsEvent, int amount9, List<DataCard> cards, List<int> cantidad)
	{
		int[] amounts = new int[]{ money, gold, amount3, amount4, amount5, amount6, tickets, ticketsEvent, amount9 };
		for (int i = 0; i < amounts.Length; i++) {
			// Zero or negative amounts make no card, so giving only gold 5 yields one child named
			// "gold 5".
			if (amounts [i] > 0) {
				CreateCard (closedList [i] + " " + amounts [i]);
			}
		}
		// cantidad is read at the same index as cards, so it needs at least as many entries as
		// cards.
		for (int i = 0; i < cards.Count; i++) {
			CreateCard (cards [i].name + " " + cantidad [i]);
		}
	}

	private void CreateCard (string cardName)
	{
		GameObject card = new GameObject (cardName);
		card.transform.SetParent (transform);
		Debug.Log ("+++ CanvasUIRecompensa card: " + cardName);
	}
}
