/*
 * Makes a UI image that blocks clicks everywhere except inside an elliptical hole. changePlace
 * stores the hole's center, size and radius and also pushes them to the material's shader
 * properties, so the drawn hole and the click-through area use the same numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CGuideImage : Image
{
    [SerializeField]
    protected Vector2 _Center = new Vector2(0.5f, 0.5f);

    [SerializeField]
    protected Vector2 _Size = new Vector2(0.5f, 0.15f);

    [SerializeField]
    protected float radius = 0.1f;

    public bool LocationCanClick = false;

    private Vector2 local;
    /// <summary>
    /// Center and size are in the UV units used by the raycast test, where x runs left to right and
    /// y runs from the top edge.
    /// </summary>
    public void changePlace(Vector2 pos, Vector2 sz, float r)
    {
        _Center = pos;
        _Size = sz;
        radius = r;
        this.material.SetFloat("_CenterX", pos.x);
        this.material.SetFloat("_CenterY", pos.y);
        this.material.SetFloat("_Width", sz.x);
        this.material.SetFloat("_Height", sz.y);
        this.material.SetFloat("_LengthRate", r);
    }

    /// <summary>
    /// Returning false lets the click fall through to what lies beneath, and LocationCanClick is
    /// set to true in that case. A threshold of 0 or less blocks clicks everywhere, and a threshold
    /// above 1 lets them through everywhere.
    /// </summary>
    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        if (this.alphaHitTestMinimumThreshold <= 0)
        {
            LocationCanClick = false;
            return true;
        }
        else if (this.alphaHitTestMinimumThreshold > 1)
        {
            LocationCanClick = true;
            return false;
        }
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, eventCamera, out local))
        {
            LocationCanClick = true;
            return false;
        }

        var rect = GetPixelAdjustedRect();
        local.x += rectTransform.pivot.x * rect.width;
        local.y += rectTransform.pivot.y * rect.height;

        // Example: center (0.5,0.5), size (0.5,0.15), radius 0.1 and uv (0.5,0.55) give r =
        // 0.05²/0.15² ≈ 0.111, which is not below 0.1, so the click is blocked.
        Vector2 uv = new Vector2(local.x / rectTransform.sizeDelta.x, 1 - local.y / rectTransform.sizeDelta.y);

        Vector2 delta = uv - _Center;
        float r = delta.x * delta.x / (_Size.x * _Size.x) + delta.y * delta.y / (_Size.y * _Size.y);
        if (r < this.radius)
        {
            LocationCanClick = true;
            return false;
        }

        LocationCanClick = false;
        return true;
    }

}
