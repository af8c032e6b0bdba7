using System;
using System.Collections.Generic;
using UnityEngine;

// the game's card list, one card name a line in Resources/allcards
public class LoadCartas
{
	public static LoadCartas allcards = new LoadCartas ();
	public List<DataCard> cards = new List<DataCard> ();

	private LoadCartas ()
	{
		TextAsset data = Resources.Load ("allcards") as TextAsset;
		foreach (string line in data.text.Split ('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) {
			cards.Add (new DataCard { name = line });
		}
	}
}
