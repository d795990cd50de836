/*
 * Keeps at most one tooltip on screen. ShowTooltip destroys any current instance, instantiates the
 * prefab and hands the model to its controller, and CloseTooltip destroys the instance.
 * TooltipModel carries the text, the anchor object and an optional placement, plus a size that
 * falls back to the anchor's RectTransform.
 */
using UnityEngine;

public class TooltipManager : Singleton<TooltipManager>
{
	public class TooltipModel
	{
		private Vector2 _size;

		private bool _isSizeSet;

		public string title;

		public string description;

		public string subText;

		public GameObject referenceGameObject;

		public TooltipLocation? tooltipLocation;

		/// <summary>
		/// Unless a size was assigned, the first read takes the anchor's sizeDelta; with no anchor
		/// or no RectTransform it stays zero and later reads try again.
		/// </summary>
		public Vector2 size
		{
			get
			{
				if (!_isSizeSet && referenceGameObject != null)
				{
					RectTransform component = referenceGameObject.GetComponent<RectTransform>();
					if (component != null)
					{
						size = component.sizeDelta;
					}
				}
				return _size;
			}
			set
			{
				_size = value;
				_isSizeSet = true;
			}
		}
	}

	private GameObject _tooltipPrefab;

	private GameObject tooltipInstance;

	public GameObject tooltipPrefab
	{
		get
		{
			if (_tooltipPrefab == null)
			{
				// Loaded from Resources on first use and cached for later calls.
				_tooltipPrefab = (Resources.Load("UI/Tooltip") as GameObject);
			}
			return _tooltipPrefab;
		}
	}

	private bool isAlreadyShowingTooltip => tooltipInstance != null;

	public void ShowTooltip(TooltipModel tooltipData)
	{
		if (isAlreadyShowingTooltip)
		{
			CloseTooltip();
		}
		tooltipInstance = Object.Instantiate(tooltipPrefab);
		TooltipController component = tooltipInstance.GetComponent<TooltipController>();
		if (component != null)
		{
			component.Init(tooltipData);
		}
	}

	public void ShowTooltip(GameObject referenceGO, string title, string description, string subText)
	{
		TooltipModel tooltipModel = new TooltipModel();
		tooltipModel.referenceGameObject = referenceGO;
		tooltipModel.title = title;
		tooltipModel.description = description;
		tooltipModel.subText = subText;
		ShowTooltip(tooltipModel);
	}

	public void CloseTooltip()
	{
		Object.Destroy(tooltipInstance);
		tooltipInstance = null;
	}

	/// <summary>
	/// Returns the ancestor just below the root: for C under B under root A it returns B, and a
	/// transform without a parent returns itself.
	/// </summary>
	public static Transform GetHighestParentChild(Transform parentTransform)
	{
		Transform current = parentTransform;
		Transform result = current;
		while (current.parent != null)
		{
			result = current;
			current = current.parent;
		}
		return result;
	}
}
