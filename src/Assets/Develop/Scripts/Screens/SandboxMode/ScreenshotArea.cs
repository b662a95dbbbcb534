/*
 * Caches the screenshot area's size and lower-left offset once at start, scaled from canvas units
 * by the canvas scale factor.
 */
using UnityEngine;
public class ScreenshotArea : Singleton<ScreenshotArea> {
    public float width;
    public float height;
    public float xShift;
    public float yShift;
    public RectTransform rTransform;
    public Canvas canvas;

	void Start () {
        width = rTransform.rect.width * canvas.scaleFactor;
        height = rTransform.rect.height * canvas.scaleFactor;
        xShift = rTransform.offsetMin.x * canvas.scaleFactor;
        yShift = rTransform.offsetMin.y * canvas.scaleFactor;
	}
}
