/// <summary>
/// Tints this widget by blending BaseColor toward BaseColor times a parent widget's colour, using
/// m_fInheritPercent as the blend weight: 0 keeps BaseColor and 1 gives the full product.
/// </summary>
public class UIInheritColor : UnityEngine.MonoBehaviour
{
	public UIWidget ParentWidget;

	public UnityEngine.Color BaseColor = UnityEngine.Color.white;

	private UIWidget m_Widget;

	public float m_fInheritPercent = 1f;

	private UnityEngine.Color m_ParentCol = UnityEngine.Color.black;

	private void Start()
	{
		this.m_Widget = base.GetComponent<UIWidget>();
	}

	private void Update()
	{
		// The colour is recomputed only when the parent colour differs from the cached copy.
		if (this.ParentWidget && this.m_ParentCol != this.ParentWidget.color)
		{
			this.m_ParentCol = this.ParentWidget.color;
			this.m_Widget.color = UnityEngine.Color.Lerp(this.BaseColor, this.BaseColor * this.m_ParentCol, this.m_fInheritPercent);
		}
	}
}
