public class UIGlowPulse : UnityEngine.MonoBehaviour
{
	public UIWidget ParentWidget;

	public float Rate = 1f;

	public bool NagPulse;

	public float NagPulseOn = 2f;

	public float NagPulseOff = 5f;

	public float Phase;

	private UIWidget m_Widget;

	private void Start()
	{
		this.m_Widget = base.GetComponent<UIWidget>();
	}

	private void Update()
	{
		float num = 0f;
		if (this.NagPulse)
		{
			// The cycle runs NagPulseOn + NagPulseOff units long; the first NagPulseOff units stay
			// dark, then one pulse plays. With 2 and 5, values 0..5 give zero and 5..7 glow.
			num = (UnityEngine.Time.realtimeSinceStartup * this.Rate + this.Phase) % (this.NagPulseOn + this.NagPulseOff);
			if (num < this.NagPulseOff)
			{
				num = 0f;
			}
			else
			{
				num = (num - this.NagPulseOff) / this.NagPulseOn;
			}
		}
		else
		{
			num = (UnityEngine.Time.realtimeSinceStartup * this.Rate + this.Phase) % 1f;
		}
		// Shifting by a quarter turn makes sin start at -1, so alpha begins at 0, peaks at half
		// the cycle and returns to 0.
		float num2 = num * 2f * 3.14159274f - 1.57079637f;
		float num3 = (UnityEngine.Mathf.Sin(num2) + 1f) * 0.5f;
		if (this.ParentWidget != null)
		{
			this.m_Widget.alpha = num3 * this.ParentWidget.alpha;
		}
		else
		{
			this.m_Widget.alpha = num3;
		}
	}
}
