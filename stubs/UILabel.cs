// Stand-in for NGUI's UILabel: the label's text alone, with no drawing.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}
