/*
 * Runs an on-screen joystick: pointer down and drag place Thumb and the base Joytick in canvas
 * coordinates according to JoytickMode, and Delta holds the unit direction from base to thumb.
 * OnStartMove fires on press, OnMove every frame while dragging or while an arrow key is held, and
 * OnEndMove on release. When not dragged, the base eases back to its start and the thumb follows
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[System.Serializable]
public class JoytickControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	public UnityEvent OnStartMove;
	public UnityEvent OnMove;
	public UnityEvent OnEndMove;
	public Canvas MyCanvas;
	public RectTransform Joytick;
	public RectTransform Thumb;
	public bool IsDynamic;
	/// <summary>
	/// Maximum thumb offset; unless IsCustumnRadius, Start sets it to half the width difference,
	/// e.g. widths 200 and 80 give 60.
	/// </summary>
	public float Radius;
	public bool IsCustumnRadius;
	public bool UseWithKeyBoard;
	public JoytickMode JoytickMode;
	public Vector2 Delta;         //xem tham so do chech
	public bool isShowEvents = true;     //bat su kien
	public bool isShowSprite = true;
	public bool isShowJoytickMode = true;
	[Serializable]
	public class OnMoveHandler : UnityEvent<Vector2> { }

	private Vector2 _defaultPosition;
	private bool _onDrag;
	private Vector2 _tempPosition;

	// Use this for initialization
	void Start()
	{
		// Overrides the inspector value, so the Canvas must be on the direct parent.
		MyCanvas = transform.parent.GetComponent<Canvas>();
		_defaultPosition = Joytick.anchoredPosition;

		if (!IsCustumnRadius)
		{
			Radius = Joytick.sizeDelta.x - Thumb.sizeDelta.x;
			Radius /= 2;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (_onDrag == false)
		{
			// The Lerp factor is Time.deltaTime times Radius, so a larger joystick returns faster.
			Joytick.anchoredPosition3D = Vector2.Lerp(Joytick.anchoredPosition, _defaultPosition, Time.deltaTime * Radius);
			Thumb.anchoredPosition = Joytick.anchoredPosition;
		}
		else
		{
			UpdateJoytick();
			StaticMode();
		}

		// Forced on each frame, so arrow keys work whenever no drag is active.
		UseWithKeyBoard = true;

		if (UseWithKeyBoard == true && _onDrag == false)
		{
			var go = false;
			var move = Vector2.zero;

			// Up beats down and left beats right; a diagonal puts the thumb √2·Radius out, while
			// Delta is normalized, e.g. (0.71, 0.71).
			if (Input.GetKey(KeyCode.UpArrow))
			{
				go = true;
				move += Vector2.up;
			}
			else if (Input.GetKey(KeyCode.DownArrow))
			{
				go = true;
				move += Vector2.down;
			}

			if (Input.GetKey(KeyCode.LeftArrow))
			{
				go = true;
				move += Vector2.left;
			}
			else if (Input.GetKey(KeyCode.RightArrow))
			{
				go = true;
				move += Vector2.right;
			}

			if (go)
			{
				Thumb.anchoredPosition = Joytick.anchoredPosition + (move * Radius);
				Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
				Delta.Normalize();
				OnMove.Invoke();
			}
			else if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
			{
				OnEndMove.Invoke();
			}
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Clears _onDrag so a pause during a drag does not leave the joystick held.
		_onDrag = false;
	}

	void OnDrawGizmos()
	{
	}

	void UpdateJoytick()
	{
		OnMove.Invoke();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		_onDrag = true;
		GetPosition();

		if (JoytickMode == JoytickMode.Static)
		{
			StaticMode();
		}
		else if (JoytickMode == JoytickMode.Dynamic1)
		{
			// Dynamic1 drags the base so it stays within Radius of the thumb: base (0,0), Radius
			// 60, touch (100,0) gives base (40,0).
			Thumb.anchoredPosition = _tempPosition;

			if ((Thumb.anchoredPosition - Joytick.anchoredPosition).magnitude > Radius)
			{
				Joytick.anchoredPosition = Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
			}

		   
		}
		else if (JoytickMode == JoytickMode.Dynamic2)
		{
			// Recentres both on the touch, so Delta starts at zero.
			Thumb.anchoredPosition = _tempPosition;
			Joytick.anchoredPosition = _tempPosition;
		}
		else if (JoytickMode == JoytickMode.Dynamic3)
		{
			Thumb.anchoredPosition = _tempPosition;
			Joytick.anchoredPosition = _tempPosition;
		}

		Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
		Delta.Normalize();
		OnStartMove.Invoke();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		OnEndMove.Invoke();
		_onDrag = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		_onDrag = true;
		GetPosition();

		if (JoytickMode == JoytickMode.Static)
		{
			StaticMode();
		}

		// In Dynamic2 the base never follows; the thumb moves only through StaticMode in Update.
		if (JoytickMode == JoytickMode.Dynamic1 || JoytickMode == JoytickMode.Dynamic3)
		{
			Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, _tempPosition, Time.deltaTime * 10f);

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
		// Eases the thumb toward the touch point clamped to the Radius circle around the base.
		if ((_tempPosition - Joytick.anchoredPosition).magnitude > Radius)
		{
			Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, Joytick.anchoredPosition + ((_tempPosition - Joytick.anchoredPosition).normalized * Radius), Time.deltaTime * 20f);
		}
		else
		{
			Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, _tempPosition, Time.deltaTime * 20f);
		}
	}

	void GetPosition()
	{
		// Only touches inside this rect count; with no touch _tempPosition keeps its last value.
		if (Input.touchCount > 0)
		{
			int i = 0, c = Input.touchCount;
			while (i < c)
			{
				if (CheckPoint(Input.GetTouch(i).position))
				{
					_tempPosition = ConvertToCanvasPoint(Input.GetTouch(i).position);
					break;
				}
				i++;
			}
		}
	}

	Vector2 ConvertToCanvasPoint(Vector2 input)
	{
		Vector2 output;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(MyCanvas.transform as RectTransform, input, MyCanvas.worldCamera, out output);
		// Adds half the canvas size, moving the origin from the canvas pivot to its lower-left
		// when the pivot is centred.
		return output + MyCanvas.GetComponent<RectTransform>().sizeDelta / 2;
	}

	bool CheckPoint(Vector2 position)
	{
		if (RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, position, MyCanvas.worldCamera))
		{
			return true;
		}
		return false;
	}
}

public enum JoytickMode
{
	Static = 0,
	Dynamic1 = 1,
	Dynamic2 = 2,
	Dynamic3 = 3
}
