// Stand-in for the UISysFont asset package's label: it holds its text and bold flag.
using UnityEngine;

public class UISysFontLabel : MonoBehaviour
{
	public string Text = string.Empty;
	public bool IsBold;
}
