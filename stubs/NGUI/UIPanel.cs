// Stand-in for NGUI's UIPanel: the behaviour that draws a group of widgets while it is enabled.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
