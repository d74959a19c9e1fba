/// <summary>
/// Drives this widget's alpha with a sine pulse over unscaled real time. The pulse either repeats
/// every unit of scaled time or, in nag mode, stays dark for NagPulseOff units and then pulses once
/// over NagPulseOn units. The result is multiplied by an optional parent widget's alpha.
/// </summary>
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
		float fCycle = 0f;
		if (this.NagPulse)
		{
			fCycle = (UnityEngine.Time.realtimeSinceStartup * this.Rate + this.Phase) % (this.NagPulseOn + this.NagPulseOff);
			if (fCycle < this.NagPulseOff)
			{
				fCycle = 0f;
			}
			else
			{
				fCycle = (fCycle - this.NagPulseOff) / this.NagPulseOn;
			}
		}
		else
		{
			fCycle = (UnityEngine.Time.realtimeSinceStartup * this.Rate + this.Phase) % 1f;
		}
		// The -π/2 shift makes glow 0 at cycle 0 and 1 at cycle 0.5. With the defaults, time 6
		// gives (6-5)/2 = 0.5, which is full glow.
		float fAngle = fCycle * 2f * UnityEngine.Mathf.PI - UnityEngine.Mathf.PI * 0.5f;
		float fGlow = (UnityEngine.Mathf.Sin(fAngle) + 1f) * 0.5f;
		if (this.ParentWidget != null)
		{
			this.m_Widget.alpha = fGlow * this.ParentWidget.alpha;
		}
		else
		{
			this.m_Widget.alpha = fGlow;
		}
	}
}
