/*
 * Drives an on-screen joystick. Pointer events on this rect set a touch point, and the thumb
 * follows it within Radius of the base. Delta holds the unit direction from base to thumb, read by
 * listeners when OnStartMove, OnMove and OnEndMove fire. The mode from the Joytick preference
 * decides whether the base stays put, jumps to the touch, or is dragged behind the thumb. With no
 * drag active, Update eases the base back to its start position and arrow keys can set Delta
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[System.Serializable]
public class JoytickControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	[System.Serializable]
	public class OnMoveHandler: UnityEvent<Vector2>{}

	public UnityEvent OnStartMove;

	public UnityEvent OnMove;

	public UnityEvent OnEndMove;

	public Canvas MyCanvas;

	public RectTransform Joytick;

	public RectTransform Thumb;

	public bool IsDynamic;

	public float Radius;

	public bool IsCustumnRadius;

	public bool UseWithKeyBoard;

	public JoytickMode JoytickMode;

	public Vector2 Delta;

	private Vector2 _defaultPosition;

	private bool _onDrag;

	private Vector2 _touchPosition;

    public bool isShowEvents = true;

    public bool isShowSprite = true;

    public bool isShowJoytickMode = true;

	void Start()
	{
		// The stored int, default 2, is cast straight to the enum, so its meaning follows the
		// enum's member order.
		JoytickMode = (JoytickMode)PlayerPrefs.GetInt ("Joytick", 2);
		MyCanvas = transform.parent.GetComponent<Canvas>();
		_defaultPosition = Joytick.anchoredPosition;
		if (!IsCustumnRadius)
		{
			// Radius is half the width gap between base and thumb, e.g. a 200 wide base and an 80
			// wide thumb give (200 - 80) / 2 = 60.
			Radius = Joytick.sizeDelta.x - Thumb.sizeDelta.x;
			Radius = Radius/2;
		}
	}

	void Update()
	{
		if (!_onDrag)
		{
			// The lerp factor is deltaTime times Radius, so a larger radius returns faster. With
			// Radius 60 at 0.016 s per frame, the base closes about 96% of the gap each frame.
			Joytick.anchoredPosition3D = Vector2.Lerp (Joytick.anchoredPosition, _defaultPosition, Time.deltaTime * Radius);
			Thumb.anchoredPosition = Joytick.anchoredPosition;
		}
		else 
		{
			// During a drag, OnMove fires every frame and StaticMode runs for every mode, easing
			// the thumb toward the touch within Radius.
			UpdateJoytick ();
			StaticMode ();
		}
        // This is forced on each frame, so arrow keys are read whenever no drag is active,
        // whatever the inspector value.
        UseWithKeyBoard = true;
		if (UseWithKeyBoard && !_onDrag) 
		{
			// Keys are checked up, down, left, then right, and only the first held one counts.
			// With none held, OnEndMove fires on every idle frame.
			if (Input.GetKey (KeyCode.UpArrow)) 
			{
				Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.up * Radius;
				Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
				// The thumb sits exactly Radius away along one axis, so Delta becomes a unit axis,
				// e.g. (0, 1) for up.
				Delta.Normalize ();
                OnMove.Invoke ();
			} 
			else if (Input.GetKey (KeyCode.DownArrow)) 
			{
				Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.down * Radius;
				Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize ();
                OnMove.Invoke ();
			}
			else if (Input.GetKey (KeyCode.LeftArrow))
			{
				Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.left * Radius;
				Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize ();
                OnMove.Invoke ();
			}
			else if (Input.GetKey (KeyCode.RightArrow))
			{
				Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.right * Radius;
				Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize ();
                OnMove.Invoke ();
			} else
            {
                OnEndMove.Invoke();
            }
		}
	}

	void OnDrawGizmos()
	{
	}

	void UpdateJoytick()
	{
		OnMove.Invoke ();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		_onDrag = true;
		GetPosition ();

		// Static leaves the base in place. Dynamic1 puts the thumb on the touch and drags the base
		// to stay within Radius. Dynamic2 and Dynamic3 move both to the touch, so Delta starts as
		// zero.
		if (JoytickMode == JoytickMode.Static) 
		{
			StaticMode ();
		} 
		else if (JoytickMode == JoytickMode.Dynamic1) 
		{
			Thumb.anchoredPosition = _touchPosition;
			if ((Thumb.anchoredPosition - Joytick.anchoredPosition).magnitude > Radius) 
			{
				// The base is pulled along the thumb-to-base line until it is exactly Radius away.
				// With Radius 60 and the thumb 100 units right of the base, the base moves 40
				// units right.
				Joytick.anchoredPosition = Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
			}
		} 
		else if (JoytickMode == JoytickMode.Dynamic2) 
		{
			Thumb.anchoredPosition = _touchPosition;
			Joytick.anchoredPosition = _touchPosition;
		} 
		else if (JoytickMode == JoytickMode.Dynamic3) 
		{
			Thumb.anchoredPosition = _touchPosition;
			Joytick.anchoredPosition = _touchPosition;
		}

		Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
		Delta.Normalize();
        
		OnStartMove.Invoke ();
	}

	public void OnPointerUp (PointerEventData eventData)
	{
        // OnEndMove fires while the drag flag is still set.
        OnEndMove.Invoke ();
		_onDrag = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		_onDrag = true;
		GetPosition ();

		if (JoytickMode == JoytickMode.Static) 
		{
			StaticMode ();
		}

		if (JoytickMode == JoytickMode.Dynamic1 || JoytickMode == JoytickMode.Dynamic3) 
		{
			// Dynamic2 is left out here, so after the press its thumb moves only through the
			// StaticMode call in Update.
			Thumb.anchoredPosition = Vector2.Lerp (Thumb.anchoredPosition, _touchPosition, Time.deltaTime * 10);
			if ((Thumb.anchoredPosition - Joytick.anchoredPosition).magnitude > Radius) 
			{
				Joytick.anchoredPosition = Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
			}
		}

		Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
		Delta.Normalize();
	}

	void StaticMode()
	{
		if ((_touchPosition - Joytick.anchoredPosition).magnitude <= Radius) 
		{
			// Inside the radius the thumb eases toward the touch. Outside, it eases toward the
			// point on the circle in the touch's direction, so its target never lies beyond
			// Radius.
			Thumb.anchoredPosition = Vector2.Lerp (Thumb.anchoredPosition, _touchPosition, Time.deltaTime * 20);
		} 
		else 
		{
			Thumb.anchoredPosition = Vector2.Lerp (Thumb.anchoredPosition, Joytick.anchoredPosition + (_touchPosition - Joytick.anchoredPosition).normalized * Radius, Time.deltaTime * 20);
		}
	}

	void GetPosition()
	{
		// Only touches are read. With no touch inside this rect, _touchPosition keeps its last
		// value.
		if (Input.touchCount > 0) 
		{
			int count = Input.touchCount;
			for (int i = 0; i < count; i++) 
			{
				if (CheckPoint (Input.GetTouch (i).position)) 
				{
					// The first touch inside this rect wins.
					_touchPosition = ConvertToCanvasPoint (Input.GetTouch (i).position);
					return;
				}
			}
		}
	}

	Vector2 ConvertToCanvasPoint(Vector2 input)
	{
		Vector2 result;
		RectTransformUtility.ScreenPointToLocalPointInRectangle (MyCanvas.transform as RectTransform, input, MyCanvas.worldCamera, out result);
		// Half the canvas size is added to the pivot-relative point, so with a centred pivot on a
		// 1920x1080 canvas, the screen centre maps to (960, 540).
		return result + MyCanvas.GetComponent<RectTransform>().sizeDelta/2;
	}

	bool CheckPoint (Vector2 position)
	{
		return RectTransformUtility.RectangleContainsScreenPoint (transform as RectTransform, position, MyCanvas.worldCamera);
	}
}
