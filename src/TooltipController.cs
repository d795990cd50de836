/*
 * Fills tooltip texts from a model and places the tooltip beside a reference object. Init
 * reparents it under the ancestor returned by TooltipManager.GetHighestParentChild and caches the
 * enclosing canvas and its size. SetupPositioning then offsets the reference position toward the
 * chosen side, and FixPositionWithScreenBoundaries clamps the result inside the canvas. Without a
 * reference object only the texts and the location are set, and the tooltip keeps its current
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipController : MonoBehaviour
{
    public Text title;
    public Text description;
    public Text subText;

    public TooltipLocation location;

    [SerializeField]
    public RectTransform boundaries;

    public float offset = 4.0f;

    private TooltipManager.TooltipModel tooltipData;

    private Vector2 canvasSize;

    private RectTransform canvasRectTransform;


    public void Init(TooltipManager.TooltipModel tooltipData)
    {
        this.tooltipData = tooltipData;
        title.text = tooltipData.title;
        description.text = tooltipData.description;
        subText.text = tooltipData.subText;

        // A null location in the model keeps the value set in the inspector.
        if (tooltipData.tooltipLocation != null)
        {
            this.location = tooltipData.tooltipLocation.Value;
        }

        if(tooltipData.referenceGameObject != null)
        {
            var commonParentTransform = TooltipManager.GetHighestParentChild(tooltipData.referenceGameObject.transform);
            transform.SetParent(commonParentTransform);

            // Must run after SetParent, so the canvas found is the one above the new parent; the
            // clamping later depends on this canvas.
            var canvas = gameObject.GetComponentInParent<Canvas>();
            canvasRectTransform = canvas.gameObject.GetComponent<RectTransform>();
            canvasSize = canvasRectTransform.sizeDelta;

            SetupPositioning(tooltipData.referenceGameObject.transform.position);
        }
    }

    private void SetupPositioning(Vector3 referencePosition)
    {
        var newPosition = referencePosition;

        // depending on referenceWidth and width
        var halfBoundariesWidth = boundaries.sizeDelta.x/2;
        // The model's size gives the tooltip's half-extent; without a model, the boundaries size
        // is used instead.
        var halfTooltipWidth = tooltipData != null ? tooltipData.size.x/2 : halfBoundariesWidth; 

        // depending on referenceHeight and height
        var halfBoundariesHeight = boundaries.sizeDelta.y/2;
        var halfTooltipHeight = tooltipData != null ? tooltipData.size.y/2 : halfBoundariesHeight;

        // The shift is half the boundaries, plus half the tooltip, plus the gap. For example, a
        // boundaries height of 100, a tooltip height of 60 and an offset of 4 move it 50 + 30 + 4
        // = 84 units up. Any other location leaves the reference position unchanged.
        if (location == TooltipLocation.UP)
        {
            newPosition.y += halfBoundariesHeight + halfTooltipHeight + offset;
        }
        else if (location == TooltipLocation.DOWN) 
        {
            newPosition.y -= halfBoundariesHeight + halfTooltipHeight + offset;
        }
        else if (location == TooltipLocation.LEFT)
        {
            newPosition.x -= halfBoundariesWidth + halfTooltipWidth + offset;
        }
        else if (location == TooltipLocation.RIGHT)
        {
            newPosition.x += halfBoundariesWidth + halfTooltipWidth + offset;
        }

        this.transform.position = FixPositionWithScreenBoundaries(newPosition);
    }

    /// <summary>
    /// Clamps in the canvas's local space, centred on zero, so the boundaries rect stays within half its size each way.
    /// </summary>
    private Vector3 FixPositionWithScreenBoundaries(Vector3 positionToFix)
    {
        // Converted to canvas-local space because canvasSize is measured in that space.
        var newPosition = canvasRectTransform.InverseTransformPoint(positionToFix);

        var boundariesSize = this.boundaries.sizeDelta;

        var halfCanvasWidth = canvasSize.x * 0.5f;
        var halfCanvasHeight = canvasSize.y * 0.5f;

        if (newPosition.x > halfCanvasWidth - (boundariesSize.x * 0.5f))
        {
            newPosition.x = halfCanvasWidth - (boundariesSize.x * 0.5f);
        }

        // Checked after the right edge, so when the boundaries are wider than the canvas, the
        // left-edge limit is the one that is kept.
        if (newPosition.x < -halfCanvasWidth + (boundariesSize.x * 0.5f))
        {
            newPosition.x = -halfCanvasWidth + (boundariesSize.x * 0.5f);
        }

        if (newPosition.y > halfCanvasHeight - (boundariesSize.y * 0.5f))
        {
            newPosition.y = halfCanvasHeight - (boundariesSize.y * 0.5f);
        }

        if (newPosition.y < -halfCanvasHeight + (boundariesSize.y * 0.5f))
        {
            newPosition.y = -halfCanvasHeight + (boundariesSize.y * 0.5f);
        }

        // Returned in world space because SetupPositioning assigns the result to
        // transform.position.
        return canvasRectTransform.TransformPoint(newPosition);
    }
}
