using UnityEngine;
using System;

// One row of the selector pop-ups (Resources "Prefab/SelectorItem"). It shows md.data and, when
// tapped, hands its own Transform to the callback; a row without a callback does nothing.
public class SelectorItem : MonoBehaviour
{
	public MicroData md;
	public UISprite sprite_text;
	public UILabel label_text;

	private Action<object> onClick;

	// Keeps md and only rebinds the tap, for rows that are already in the table.
	public void Init (Action<object> act)
	{
		onClick = act;
	}

	public void Init (MicroData data, Action<object> act)
	{
		md = data;
		label_text.text = data.data;
		sprite_text.color = Color.white;
		onClick = act;
	}

	// The index is the number the caller put before '_' in the row's name, so "2_SelectorItem"
	// with a gender name gives that gender's index.
	public void Init (string text, Action<object> act)
	{
		MicroData data = new MicroData ();
		data.index = TextPrase.GetHeadNum (name);
		data.data = text;
		Init (data, act);
	}

	// NGUI event of the row's collider.
	public void OnClick ()
	{
		if (onClick != null)
		{
			onClick (transform);
		}
	}
}
