/*
 * Single tooltip that follows the pointer and shows one text at a time.
 */
using UnityEngine;

public class UITooltiper : MonoSingleton<UITooltiper>
{
    [SerializeField] private Camera _uiCamera;

    [SerializeField] private UILabel _label;

    private Transform _transform;

    private void Start()
    {
        _transform = this.transform;
        // Starts hidden; Update runs only while the object is active, so a hidden tooltip stops
        // following the pointer.
        this.Hide();
    }
    
    private void Update()
    {
        // Converts the pointer's screen position to world space through the UI camera each frame.
        _transform.position = _uiCamera.ScreenToWorldPoint(AstroInput.mousePosition);
    }

    public void Show(string text)
    {
        _label.text = text;
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
