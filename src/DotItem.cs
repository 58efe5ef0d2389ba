/*
 * Holds a reference to one UI Image for other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class DotItem : MonoBehaviour
{

    public Image Img;
}
