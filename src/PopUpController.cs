using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popups shown over every screen: info (OK), yes/no and confirm (OK and cancel). The answer is
/// sent by name to the script that opened the popup. Info popups can also be queued and shown one
/// after another, and a method is called once the last is closed. The popup's buttons take the pad
/// focus while it is open.
/// </summary>
public class PopUpController : UIBase
{
	public delegate void PopupEvent();

	public static event PopupEvent onInitialize;
	public static event PopupEvent onPopupOpen;
	public static event PopupEvent onPopupDone;

	public static PopUpController INSTANCE;

	public PopupType currentPopUp = PopupType.NoPopUp;

	private class Popup
	{
		public PopupType type;
		public string title;
		public string message;
		public MonoBehaviour target;
		public string yesMethod;
		public string noMethod;
		public string yesText;
		public string noText;
		public bool queued;
	}

	private Popup m_current = null;
	private Queue<Popup> m_queue = new Queue<Popup>();
	private MonoBehaviour m_queueTarget = null;
	private string m_queueMethod = null;
	private bool m_queueRunning = false;

	private SpriteText m_titleText;
	private SpriteText m_bodyText;
	private GameObject m_okBtn;
	private GameObject m_yesBtn;
	private GameObject m_noBtn;

	public override void Awake()
	{
		INSTANCE = this;
		prefabName = "POPUP";
		autoDestoryLoading = false;
	}

	/// <summary>
	/// Builds the popup view once, hidden, and tells onInitialize that popups can be shown.
	/// </summary>
	public override void Initialize()
	{
		if (prefabGO == null)
		{
			CreateFromResources();
			return;
		}
		base.Initialize();
		if (m_titleText == null)
		{
			prefabGO.transform.parent = transform;
			m_titleText = prefabGO.transform.FindChild("UIPopupPanel/UITextLayer/UITextTitle").GetComponent<SpriteText>();
			m_bodyText = prefabGO.transform.FindChild("UIPopupPanel/UITextLayer/UITextBody").GetComponent<SpriteText>();
			m_okBtn = BindButton("UIPopupPanel/UIButtonLayer/UIOkBtn", "OnDone");
			m_yesBtn = BindButton("UIPopupPanel/UIButtonLayer/UIYesBtn", "OnDone");
			m_noBtn = BindButton("UIPopupPanel/UIButtonLayer/UINoBtn", "OnCancel");
			AddNavButton(m_yesBtn, null, new GameObject[] { m_noBtn }, null, null, "OnDone");
			AddNavButton(m_noBtn, new GameObject[] { m_yesBtn }, null, null, null, "OnCancel");
			AddNavButton(m_okBtn, null, null, null, null, "OnDone");
			prefabGO.SetActive(false);
		}
		if (onInitialize != null)
		{
			onInitialize();
		}
	}

	/// <summary>
	/// Builds the view again, for a new language's texts.
	/// </summary>
	public void RemakePrefab()
	{
		if (prefabGO != null)
		{
			Destroy(prefabGO);
		}
		prefabGO = null;
		m_titleText = null;
		navButtonList.Clear();
		currentNav = null;
		Initialize();
	}

	private GameObject BindButton(string path, string method)
	{
		GameObject go = prefabGO.transform.FindChild(path).gameObject;
		UIButton button = go.GetComponent<UIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = method;
		return go;
	}

	protected override void OnEnableImpl()
	{
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
	}

	protected override void OnDisableImpl()
	{
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
	}

	/// <summary>
	/// The popup's own buttons take the pad only while it is open.
	/// </summary>
	protected override bool CanBeActiveNav()
	{
		return IsPopupActive(false);
	}

	/// <summary>
	/// The answer waits until the screen below has seen the same key, so the key that closes the
	/// popup does not also press the screen's button.
	/// </summary>
	void OnItemSelect()
	{
		if (CanUseCaurrentNav && CanBeActiveNav())
		{
			Invoke(currentNav.callBack, 0f);
		}
	}

	void OnChangeNavigation(RRInput.eInputNavigation direction)
	{
		if (CanUseCaurrentNav && CanBeActiveNav())
		{
			UIButtonNavigation newNav = GetNavigationObject(currentNav.owner, direction);
			if (newNav != null)
			{
				SetUIControlState(currentNav.owner, false);
				currentNav = newNav;
				SetUIControlState(currentNav.owner, true);
			}
		}
	}

	/// <summary>
	/// True while a popup is open or, unless told otherwise, while queued popups wait to be shown.
	/// </summary>
	public bool IsPopupActive(bool countQueued = true)
	{
		return m_current != null || (countQueued && m_queue.Count > 0);
	}

	public bool HasQueue()
	{
		return m_queueRunning || m_queue.Count > 0;
	}

	/// <summary>
	/// An OK popup; OK calls method on target, if given. A queued one waits for ShowQueuedPopup.
	/// </summary>
	public void ShowInfoPopup(string title, string message, MonoBehaviour target, string method, bool queued)
	{
		Open(new Popup { type = PopupType.InfoPopup, title = title, message = message, target = target, yesMethod = method, queued = queued }, true);
	}

	public void AddQueuedInfoPopup(string title, string message)
	{
		ShowInfoPopup(title, message, null, null, true);
	}

	/// <summary>
	/// Yes calls yesMethod and no calls noMethod on target. focusIndex 1 gives the pad focus to no
	/// first; a queued one waits for ShowQueuedPopup.
	/// </summary>
	public void ShowYesNoPopup(string title, string message, MonoBehaviour target, string yesMethod, string noMethod = null, int focusIndex = 0, bool queued = false, bool playSound = true)
	{
		Open(new Popup { type = PopupType.QueryPopUp, title = title, message = message, target = target, yesMethod = yesMethod, noMethod = noMethod, yesText = Language.Get("yes"), noText = Language.Get("no"), queued = queued }, playSound);
		if (focusIndex == 1 && m_current != null && currentNav != null)
		{
			PushNavBy(m_noBtn);
		}
	}

	/// <summary>
	/// OK calls method on target, cancel only closes; the buttons may be given texts of their own.
	/// </summary>
	public void ShowConfirmPopup(string title, string message, MonoBehaviour target, string method, string confirmText = null, string cancelText = null)
	{
		Open(new Popup { type = PopupType.RoadRage_ConfirmPopup, title = title, message = message, target = target, yesMethod = method, yesText = confirmText ?? Language.Get("confirm"), noText = cancelText ?? Language.Get("cancel") }, true);
	}

	public void ShowUpgradePopup()
	{
		ShowInfoPopup(Language.Get("text_purchased"), Language.Get("text_upgrade_purchased"), null, null, false);
	}

	/// <summary>
	/// Shows the queued popups one after another; method is called on target after the last.
	/// </summary>
	public void ShowQueuedPopup(MonoBehaviour target, string method)
	{
		m_queueTarget = target;
		m_queueMethod = method;
		m_queueRunning = true;
		ShowNextQueued();
	}

	public void OnQueuedDone()
	{
		Close();
		ShowNextQueued();
	}

	/// <summary>
	/// OK, yes or confirm.
	/// </summary>
	public void OnDone()
	{
		if (m_current == null)
		{
			return;
		}
		if (m_current.queued && m_queueRunning)
		{
			OnQueuedDone();
			return;
		}
		Popup answered = m_current;
		Close(answered.target, answered.yesMethod);
	}

	/// <summary>
	/// No or cancel: only a yes/no popup calls its method for it.
	/// </summary>
	public void OnCancel()
	{
		if (m_current == null)
		{
			return;
		}
		Popup answered = m_current;
		Close(answered.target, answered.type == PopupType.QueryPopUp ? answered.noMethod : null);
	}

	/// <summary>
	/// The back key: an info popup is acknowledged, any other is cancelled.
	/// </summary>
	public void OnBack()
	{
		if (currentPopUp == PopupType.InfoPopup)
		{
			OnDone();
		}
		else
		{
			OnCancel();
		}
	}

	private void Open(Popup popup, bool playSound)
	{
		if (popup.queued)
		{
			m_queue.Enqueue(popup);
			return;
		}
		m_current = popup;
		currentPopUp = popup.type;
		prefabGO.SetActive(true);
		m_titleText.Text = popup.title;
		m_bodyText.Text = popup.message;
		bool single = popup.type == PopupType.InfoPopup;
		m_okBtn.SetActive(single);
		m_yesBtn.SetActive(!single);
		m_noBtn.SetActive(!single);
		if (!single)
		{
			m_yesBtn.GetComponent<UIButtonExtention>().SetTextByForce(popup.yesText.ToUpper());
			m_noBtn.GetComponent<UIButtonExtention>().SetTextByForce(popup.noText.ToUpper());
		}
		if (playSound)
		{
			PlaySoundById(UISound.POPUP_APPEAR);
		}
		ItemDeselect();
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
	}

	private void ShowNextQueued()
	{
		if (m_queue.Count > 0)
		{
			Popup next = m_queue.Dequeue();
			next.queued = false;
			Open(next, true);
			m_current.queued = true;
			return;
		}
		m_queueRunning = false;
		Answer(m_queueTarget, m_queueMethod);
	}

	// The answer runs before onPopupDone (skipped if it opened another popup): screens restore focus after it.
	private void Close(MonoBehaviour target = null, string method = null)
	{
		ItemDeselect();
		prefabGO.SetActive(false);
		m_current = null;
		currentPopUp = PopupType.NoPopUp;
		Answer(target, method);
		if (onPopupDone != null && m_current == null)
		{
			onPopupDone();
		}
	}

	private void Answer(MonoBehaviour target, string method)
	{
		if (target != null && !string.IsNullOrEmpty(method))
		{
			target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}
}
