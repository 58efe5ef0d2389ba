using UnityEngine;

/// <summary>
/// Floating score text that fades once SetCheckTrue is called.
/// </summary>
public class TextScore : MonoBehaviour
{
    private TextMesh _text;
    private Color _color = Color.white;
    private bool _check;
    // Start is called before the first frame update
    void Start()
    {
        _text = GetComponent<TextMesh>();
    }

    /// <summary>
    /// Resets on every enable, so a recycled instance starts opaque and not fading.
    /// </summary>
    private void OnEnable()
    {
        _color.a = 1;
        GetComponent<TextMesh>().color = _color;
        _check = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_check)
        {
            _color.a -= 0.1f;
            _text.color = _color;
        }
    }

    public void SetCheckTrue()
    {
        _check = true;
    }

    public void Remove()
    {
        // Recycles the parent, not this object.
        transform.parent.Recycle();
    }
}
