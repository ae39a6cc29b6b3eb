using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the menu's slot buttons.
/// </summary>
public class UIButton : MonoBehaviour
{
    protected Button buttonComp;
}
