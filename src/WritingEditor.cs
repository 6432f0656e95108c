/*
 * Empty component, referenced by PanelWritingEditor through its info field.
 */
using UnityEngine;

public class WritingEditor : MonoBehaviour 
{
}
