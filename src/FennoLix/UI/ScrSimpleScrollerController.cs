/*
 * Moves a container's children along one axis in response to drags of the "Fire1" button. Each
 * frame, Update reads the pointer, turns the drag into a target offset in targetMove, then eases
 * the container's local position toward that target. In Simple mode the drag moves the content
 * freely, clamped to SimpleSettingData.limitMove. In Focus mode each drag past dragSize steps one
 * item, and FocusSettingData moves the Animator triggers and Button interactability to the new
 * centred item. Awake lays the children out, and UpdateItems or Reset must be called after the
 * child count changes.
 */
namespace FennoLix.UI
{
	using System;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	public class ScrSimpleScrollerController : MonoBehaviour
	{
		public enum Orientation
		{
			Horizontal,
			Vertical
		}

		public enum ScrollType
		{
			Simple,
			Focus
		}

		/// <summary>
		/// Easing rate for the Lerp in Update; at 3 and 60 fps the content covers about 5% of the
		/// remaining distance per frame.
		/// </summary>
		[Separator(" Setting ")]
		[SerializeField]
		private float moveSpeed = 3f;

		/// <summary>
		/// Spacing between laid-out children and the size of one Focus step; child i sits at i *
		/// betweenSize on the scroll axis.
		/// </summary>
		[SerializeField]
		private float betweenSize = 100f;

		/// <summary>
		/// Focus mode only: pointer travel past this many pixels since the last step triggers the
		/// next step.
		/// </summary>
		[Space(10f)]
		[SerializeField]
		private float dragSize = 15f;

		[SerializeField]
		private Orientation orientationType;

		[SerializeField]
		private ScrollType scrollType;

		[Space(10f)]
		public SimpleSettingDataClass SimpleSettingData;

		public FocusSettingDataClass FocusSettingData;
		public Transform[] items;

		/// <summary>
		/// Index of the centred item in Focus mode, kept within 0 and items.Length - 1 by LeftMove
		/// and RightMove.
		/// </summary>
		private int itemNow;
		/// <summary>
		/// Pointer position when the press started; Focus mode moves it forward after every step.
		/// </summary>
		private float startTouchPoint;
		/// <summary>
		/// Position on the scroll axis that Update eases the container toward.
		/// </summary>
		private float targetMove;
		private Transform tr;
		/// <summary>
		/// True once a drag has begun; in Simple mode the content only follows the pointer while
		/// this is set.
		/// </summary>
		private bool active;
		/// <summary>
		/// Container position when the drag began, used as the base for Simple-mode drag offsets.
		/// </summary>
		private float startDragPoint;
		public const string SelectItemTrigger = "Select";
		public const string CenterItemTrigger = "Center";
		public const string UnCenterItemTrigger = "UnCenter";
		public const string ClickMouseAxes = "Fire1";

		/// <summary>
		/// Reads the pointer coordinate on the scroll axis only, so the other axis is ignored.
		/// </summary>
		private float GetMousePoint
		{
			get => orientationType == Orientation.Horizontal ? Input.mousePosition.x : Input.mousePosition.y;
		}

		/// <summary>
		/// Reads or writes only the scroll-axis coordinate of the container, leaving the other
		/// coordinate unchanged.
		/// </summary>
		private float PointNow
		{
			get => orientationType == Orientation.Horizontal ? tr.localPosition.x : tr.localPosition.y;

			set
			{
				if (orientationType == Orientation.Horizontal)
				{
					tr.localPosition = new Vector2(value, tr.localPosition.y);
				}
				else
				{
					tr.localPosition = new Vector2(tr.localPosition.x, value);
				}
			}
		}

		protected void OnEnable()
		{
			// Steps back to item 0 each time the component is enabled, and re-enables any buttons
			// a drag may have left disabled.
			while (itemNow > 0)
				LeftMove();

			DeactiveDraging();
		}

		protected void Awake()
		{
			tr = transform;
			// Seeded from the scroll axis, so the content stays where it is until dragged.
			targetMove = PointNow;

			switch (scrollType)
			{
				case ScrollType.Simple:
					InitItemsSimple();
					break;

				case ScrollType.Focus:
					InitItemsFocus();
					break;
			}
		}

		protected void Update()
		{
			UpdateTouch();
			TestLogic();

			// Eases toward the target instead of jumping, so steps and drags animate smoothly.
			PointNow = Mathf.Lerp(PointNow, targetMove, moveSpeed * Time.deltaTime);
		}

		private void UpdateTouch()
		{
			if (Input.GetButtonDown(ClickMouseAxes))
				startTouchPoint = GetMousePoint;

			if (Input.GetButton(ClickMouseAxes))
				TargetProccess();

			if (Input.GetButtonUp(ClickMouseAxes))
				DeactiveDraging();
		}

		private void TargetProccess()
		{
			switch (scrollType)
			{
				case ScrollType.Simple:
					if (!active)
					{
						// A press only becomes a drag after moving minDragSize pixels, so a plain
						// click does not shift the content.
						if (Mathf.Abs(startTouchPoint - GetMousePoint) >= SimpleSettingData.minDragSize)
						{
							ActiveDraging();
						}
					}
					else
					{
						// Example: startDragPoint 0, pointer moved -50, multipleMove 1 gives -50,
						// clamped into [limitMove.x, limitMove.y], e.g. [-900, 0].
						targetMove = Mathf.Clamp(startDragPoint + (GetMousePoint - startTouchPoint) * SimpleSettingData.multipleMove,
						SimpleSettingData.limitMove.x, SimpleSettingData.limitMove.y);
					}
					break;

				case ScrollType.Focus:
					// Example: dragSize 15 and pointer 20 px right of the start gives one
					// LeftMove. Resetting startTouchPoint means a further step needs another 15 px
					// of travel.
					if (DisFloat(startTouchPoint, GetMousePoint) > dragSize)
					{
						ActiveDraging();
						if (startTouchPoint < GetMousePoint)
						{

							LeftMove();
						}
						else
						{
							RightMove();
						}

						startTouchPoint = GetMousePoint;
					}
					break;
			}
		}

		private void ActiveDraging()
		{
			active = true;
			startDragPoint = PointNow;

			// In Focus mode the buttons are disabled while a drag steps the list, so a drag
			// release is not taken as a click.
			if (scrollType == ScrollType.Focus && FocusSettingData.itemsIsBtn)
			{
				for (int i = 0; i < FocusSettingData.itemsBtn.Length; i++)
				{
					FocusSettingData.itemsBtn[i].enabled = false;
				}
			}
		}

		private void DeactiveDraging()
		{
			active = false;

			if (scrollType == ScrollType.Focus && FocusSettingData.itemsIsBtn)
			{
				for (int i = 0; i < FocusSettingData.itemsBtn.Length; i++)
				{
					FocusSettingData.itemsBtn[i].enabled = true;
				}
			}
		}

		private void InitItemsFocus()
		{
			if (tr.childCount == 0)
				return;

			if (FocusSettingData.itemsIsBtn)
				FocusSettingData.itemsBtn = new Button[tr.childCount];

			if (FocusSettingData.itemsHaveAnimator)
				FocusSettingData.itemsAnimator = new Animator[tr.childCount];

			items = new Transform[tr.childCount];

			// Items are spaced along the scroll axis only; the other coordinate is set to 0.
			Transform ts = tr.GetChild(0);
			for (int i = 0; i < tr.childCount; i++)
			{
				ts = tr.GetChild(i);
				ts.localPosition = new Vector2(orientationType == Orientation.Horizontal ? i * betweenSize : 0, orientationType == Orientation.Vertical ? i * betweenSize : 0);

				items[i] = ts;

				if (FocusSettingData.itemsIsBtn)
				{
					FocusSettingData.itemsBtn[i] = ts.GetComponent<Button>();
					// Clears listeners added from code so UpdateItems binds SelectItem only once.
					FocusSettingData.itemsBtn[i].onClick.RemoveAllListeners();
					FocusSettingData.itemsBtn[i].onClick.AddListener(() =>
					{
						SelectItem();
					});

					FocusSettingData.itemsBtn[i].interactable = false;
				}

				if (FocusSettingData.itemsHaveAnimator)
				{
					FocusSettingData.itemsAnimator[i] = ts.GetComponent<Animator>();
				}
			}

			// Item 0 starts centred, so it alone gets the Center trigger and is the only clickable
			// button.
			if (FocusSettingData.itemsHaveAnimator)
				FocusSettingData.itemsAnimator[0].SetTrigger(CenterItemTrigger);

			if (FocusSettingData.itemsIsBtn)
				FocusSettingData.itemsBtn[0].interactable = true;
		}

		private void LeftMove()
		{
			if (itemNow > 0)
			{
				// Adding betweenSize shifts the content so the previous item, at a lower index and
				// lower offset, comes to the centre.
				targetMove += betweenSize;
				itemNow--;
				FocusSettingData.ChangeCenterItems(itemNow, itemNow + 1);
			}
		}

		private void RightMove()
		{
			if (itemNow < items.Length - 1)
			{
				// Stops at an inactive next item, so hidden items at the end cannot be centred.
				if (!items[itemNow + 1].gameObject.activeSelf)
					return;

				targetMove -= betweenSize;
				itemNow++;
				FocusSettingData.ChangeCenterItems(itemNow, itemNow - 1);
			}
		}

		public void SelectItem()
		{
			if (FocusSettingData.itemsHaveAnimator)
				FocusSettingData.itemsAnimator[itemNow].SetTrigger(SelectItemTrigger);

			// Reports the index of the centred item, not of the button that raised the click.
			FocusSettingData.SelectedItemEvent.Invoke(itemNow);
		}

		public static float DisFloat(float a, float b)
		{
			return Mathf.Abs(a - b);
		}

		private void TestLogic()
		{
			//for test
			if (Input.GetKeyDown(KeyCode.LeftArrow))
				LeftMove();
			if (Input.GetKeyDown(KeyCode.RightArrow))
				RightMove();
			if (Input.GetKeyDown(KeyCode.Space))
				SelectItem();
		}

		//*-=-*-=-*-=-*-=-*-=-*-=-*-=-*-=-*-=-*--
		//Simple

		private void InitItemsSimple()
		{
			if (tr.childCount == 0)
				return;

			Transform ts = tr.GetChild(0);
			for (int i = 0; i < tr.childCount; i++)
			{
				ts = tr.GetChild(i);
				ts.localPosition = new Vector2(orientationType == Orientation.Horizontal ? i * betweenSize : 0, orientationType == Orientation.Vertical ? i * betweenSize : 0);
			}

			// Example: 10 children, betweenSize 100, baseLimitMove 100 gives limits of -900 to 0.
			SimpleSettingData.Init(tr.childCount, betweenSize);
		}

		/// <summary>
		/// An itemCount of -1 means the current child count. Setting enabled to false stops Update,
		/// so no dragging happens below the minimum item count.
		/// </summary>
		public void Reset(int itemCount = -1)
		{
			if (itemCount == -1)
				itemCount = transform.childCount;

			enabled = itemCount >= SimpleSettingData.minimumItemCountForMove;

			switch (scrollType)
			{
				case ScrollType.Simple:
					if (SimpleSettingData.limitMoveAutoSetFromItemCounts)
					{
						SimpleSettingData.limitMove.x = -(itemCount * betweenSize) + SimpleSettingData.baseLimitMove;
					}

					// Jumps the target to the upper limit, which Init sets to 0, the start of the
					// list.
					targetMove = SimpleSettingData.limitMove.y;
					break;

				case ScrollType.Focus:
					while (itemNow > 0)
						LeftMove();
					break;
			}
		}

		/// <summary>
		/// Re-runs the layout for the current children, then returns to the start as Reset does.
		/// </summary>
		public void UpdateItems()
		{
			int itemCount = transform.childCount;
			enabled = itemCount >= SimpleSettingData.minimumItemCountForMove;

			switch (scrollType)
			{
				case ScrollType.Simple:
					if (SimpleSettingData.limitMoveAutoSetFromItemCounts)
					{
						SimpleSettingData.limitMove.x = -(itemCount * betweenSize) + SimpleSettingData.baseLimitMove;
					}

					targetMove = SimpleSettingData.limitMove.y;
					InitItemsSimple();
					break;

				case ScrollType.Focus:
					InitItemsFocus();
					while (itemNow > 0)
						LeftMove();
					break;
			}
		}

		/// <summary>
		/// Serializable subclass so the int-argument event can be assigned in the Inspector.
		/// </summary>
		[Serializable]
		public class IntEvent : UnityEvent<int>
		{
		}

		[Serializable]
		public class FocusSettingDataClass
		{
			[Tooltip("if Childs are Button => Use this")]
			public bool itemsIsBtn;

			[HideInInspector]
			public Button[] itemsBtn;

			public IntEvent SelectedItemEvent;

			[Tooltip("if Childs are Animator => Use this")]
			public bool itemsHaveAnimator;

			[HideInInspector]
			public Animator[] itemsAnimator;

			/// <summary>
			/// Clears both triggers on both animators first, so a pending trigger from an earlier
			/// quick step cannot fire after the new ones.
			/// </summary>
			public void ChangeCenterItems(int index, int lastIndex)
			{
				if (itemsHaveAnimator)
				{
					itemsAnimator[index].ResetTrigger(CenterItemTrigger);
					itemsAnimator[index].ResetTrigger(UnCenterItemTrigger);
					itemsAnimator[lastIndex].ResetTrigger(CenterItemTrigger);
					itemsAnimator[lastIndex].ResetTrigger(UnCenterItemTrigger);
					itemsAnimator[index].SetTrigger(CenterItemTrigger);
					itemsAnimator[lastIndex].SetTrigger(UnCenterItemTrigger);
				}

				// Only the centred button stays clickable.
				if (itemsIsBtn)
				{
					itemsBtn[index].interactable = true;
					itemsBtn[lastIndex].interactable = false;
				}
			}
		}

		[Serializable]
		public class SimpleSettingDataClass
		{
			[Tooltip("Minimum = 1 | Drag Size * multipleMove")]
			public float multipleMove = 1f;

			public Vector2 limitMove = new Vector2(0f, 1000f);

			[Space(10f)]
			public bool limitMoveAutoSetFromItemCounts = true;

			public float baseLimitMove = 100f;

			public float minimumItemCountForMove = 5f;

			public float minDragSize = 2f;

			public void Init(int childCount, float betweenSize)
			{
				// With fewer children than the minimum, both limits become 0, so drags clamp to 0
				// and the content stays put.
				if (limitMoveAutoSetFromItemCounts && minimumItemCountForMove <= childCount)
				{
					limitMove.x = -(childCount * betweenSize) + baseLimitMove;
					limitMove.y = 0f;
				}
				else
				{
					limitMove = new Vector2(0f, 0f);
				}
			}
		}
	}
}
