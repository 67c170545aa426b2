using BPCore.Data;
using BPCore.Logic;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The currency bar over the scene's screens: the user's gold, cash and lives, with the time to
/// the next life. The screen that opens it picks the layout.
/// </summary>
public class UICurrency : UIBase
{
	/// <summary>
	/// The bar's layout: gold, cash and lives on the left or in the middle, or only gold and cash.
	/// </summary>
	public enum alignType
	{
		kLeftTriple,
		kCenterTriple,
		kDouble,
	}

	private const float m_kCountUpTime = 0.5f;

	[SerializeField]
	private Text m_textGold;
	[SerializeField]
	private Text m_textCash;
	[SerializeField]
	private Text m_textLife;
	[SerializeField]
	private Text m_textLifeTime;
	[SerializeField]
	private GameObject m_lifePanel;
	[SerializeField]
	private RectTransform m_panelTransform;
	[SerializeField]
	private Vector2 m_leftPosition;
	[SerializeField]
	private Vector2 m_centerPosition;

	private alignType m_alignType = alignType.kLeftTriple;
	private alignType m_baseAlignType = alignType.kLeftTriple;

	private float m_shownGold;
	private float m_shownCash;
	private float m_countUpTimer;

	public override void Initialize()
	{
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kCurrency;
	}

	/// <summary>
	/// Lays the bar out; ReturnBaseSetting goes back to the layout it had before.
	/// </summary>
	public void SetPanelInfo(alignType type)
	{
		m_baseAlignType = m_alignType;
		m_alignType = type;
		m_lifePanel.SetActive(type != alignType.kDouble);
		m_panelTransform.anchoredPosition = type == alignType.kLeftTriple ? m_leftPosition : m_centerPosition;
	}

	/// <summary>
	/// Puts the bar over the given screen, e.g. a popup that shows prices.
	/// </summary>
	public void SetLastSibliing(Transform target)
	{
		transform.SetAsLastSibling();
	}

	public void ReturnBaseSetting()
	{
		SetPanelInfo(m_baseAlignType);
	}

	/// <summary>
	/// Shows the user's currencies: at once when isDirect, else counting up (or down) to them.
	/// </summary>
	public void UpdateCurrency(bool isDirect = true)
	{
		if (isDirect)
		{
			m_shownGold = ClientDataManager.Instance.Gold;
			m_shownCash = ClientDataManager.Instance.Cash;
			m_countUpTimer = 0f;
		}
		else
		{
			m_countUpTimer = m_kCountUpTime;
		}
		showCurrency();
		showLife();
	}

	private void Update()
	{
		if (m_countUpTimer > 0f)
		{
			float step = Mathf.Min(1f, Time.deltaTime / m_countUpTimer);
			m_countUpTimer -= Time.deltaTime;
			m_shownGold = m_countUpTimer > 0f ? Mathf.Lerp(m_shownGold, ClientDataManager.Instance.Gold, step) : ClientDataManager.Instance.Gold;
			m_shownCash = m_countUpTimer > 0f ? Mathf.Lerp(m_shownCash, ClientDataManager.Instance.Cash, step) : ClientDataManager.Instance.Cash;
			showCurrency();
		}
		showLife();
	}

	private void showCurrency()
	{
		m_textGold.text = ((int)System.Math.Round(m_shownGold)).ToString();
		m_textCash.text = ((int)System.Math.Round(m_shownCash)).ToString();
	}

	/// <summary>
	/// Lives refill while the bar shows them; the time is that to the next life, FULL at the
	/// maximum, and the unlimited time left while lives are unlimited.
	/// </summary>
	private void showLife()
	{
		ClientDataManager data = ClientDataManager.Instance;
		if (data.LifeInfo == null)
		{
			return;
		}
		GameConstantsData constants = TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData;
		data.LifeInfo.Refresh(constants.LifeRefreshAmount, constants.LifeRefreshMinute * 60, constants.MaxLife, TimeUtility.ServerBaseUtcNow);

		if (data.IsUnlimitedLife())
		{
			m_textLife.text = "∞";
			m_textLifeTime.text = formatTime((int)(data.UnlimitedLife - TimeUtility.ServerBaseUtcNow).TotalSeconds);
			return;
		}
		m_textLife.text = data.LifeInfo.Value.ToString();
		int remainSec = data.GetLifeRemainTime();
		m_textLifeTime.text = remainSec < 0 ? "FULL" : formatTime(remainSec);
	}

	private static string formatTime(int seconds)
	{
		seconds = System.Math.Max(0, seconds);
		return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}
}
