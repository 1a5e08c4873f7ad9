/*
 * Scrolls the map camera vertically over a stack of islands. The constructor measures a screen's
 * world height, sums island heights into the scroll range and builds the MapViewController from
 * every island's positions. Each Update moves the camera, refreshes the controller and islands,
 * then continues inertia or handles the first touch: staying on a map button clicks it on release,
 * otherwise dragging moves the camera and a quick long swipe starts a glide.
 */
using System.Collections.Generic;
using UnityEngine;

//Маштабируется под разные разрешения.
public class MapScroller {
	
	#region settings
	
	private readonly Transform _mapCameraTransform;
	
	private const float ScrollingSpeedFactor = 0.5f; //Инерция скрола
	private const float ScrollingTime = 0.5f;
	
	private const float StartScrollVelocity = 5000f; //Пороговая скорость после которой начинается торможение
	private const float StopScrollVelocity = 100f;

	private const float MaxTouchTimeToScroll = 0.6f; //Максимальное время свайпа на котором происходит инерция
	private const float MinTouchInchesToScroll = 0.4f; //Минимальная длины свайпа на котором происходит инерция

	private const float UpBorder = 180f; //Запас сверху для появления главного меню.
	
	#endregion

	#region Auxiliary fields
	
	private readonly float _minY;
	private readonly float _maxY;
	private readonly float _screenWorldHeight;
	
	private readonly Camera _mapCamera;
	private readonly Camera _guiCamera;
	private readonly Transform _commingSoon;
	
	private bool _isScrollWork;

	private bool _isMovingStarted;
	private MapButton _startTouchButton;
	private MapButton _presedButton;
	
	private float _currentYPosition;
	private float _toYPosition;
	private float _startYPosition;
	private float _startMovingTime;
	private float _currentVelocity;
	
	#endregion
	
	//content - список островов
	private readonly List<Island> _content;
	private readonly MapViewController _mapViewController;
	
	public MapScroller(Camera mapCamera, Camera guiCamera, List<Island> content, Transform commingSoon)
	{
		//Setting up camera
		_mapCamera = mapCamera;
		_guiCamera = guiCamera;
		_mapCameraTransform = _mapCamera.transform;
		_commingSoon = commingSoon;
		// World y of the screen's top centre is both the first and the lowest camera y.
		_currentYPosition = _mapCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height)).y;
		// Height of one screen in world units, used to turn swipe speed into distance.
		_screenWorldHeight = _currentYPosition - _mapCamera.ScreenToWorldPoint(new Vector3(0, 0)).y;
		SetCameraYPos(_currentYPosition);

		_content = content; //Collecting islands data, setting up min max borders.
		
		_minY = _currentYPosition;
		// _maxY starts at 0, so it ends as total island height minus _minY minus UpBorder: heights
		// 1000 and 1200 with _minY 400 give 1620.
		_maxY -= _minY;

		List<Vector3> levelsData = new List<Vector3>();
		List<Vector3> bonusesData = new List<Vector3>();
		List<Vector3> locksData = new List<Vector3>();
		
		foreach(Island island in _content)
		{
			// Each island checks visibility this far above and below the camera.
			island.ViewHeight = _minY;
			_maxY += island.Height;
			
			levelsData.AddRange(island.LevelsPos);
			bonusesData.AddRange(island.BonusesPos);
			locksData.AddRange(island.LocksPos);
		}

		_maxY -= UpBorder;
		
		_mapViewController = new MapViewController(levelsData, bonusesData, locksData, _minY);
	}

	//Переинициализация объектов, подсчет текущего progress-а.
	public void Show()
	{
		_mapViewController.UpdateData();
		_currentYPosition = LimitY(_mapViewController.LastPosition);
		SetCameraYPos(_mapViewController.LastPosition);
	}

	public void Update()
	{
		SetCameraYPos(_currentYPosition);
		
		_mapViewController.Update(_currentYPosition);
		foreach(Island island in _content) island.UpdateActive(_currentYPosition);
		
		if(InputUtils.Touches().Length == 0) //На случай если перестал трогать экран
		{
			if(_isScrollWork) //При этом есть инерция.
				Scroll();
		}
		else //Обычная обработка.
			ProcessTouch(InputUtils.Touches()[0]);
	}

	//Обработка нажатий с учетом кнопок и контекста.
	private void ProcessTouch(InputUtils.TouchInfo touch)
	{
		switch(touch.Phase){
			case TouchPhase.Began:
				Ray checkingRay = _guiCamera.ScreenPointToRay(touch.Position);
				// A GUI hit means a UI element is under the finger, so the map neither scrolls nor
				// takes the touch.
				if(!Physics.Raycast(checkingRay))
				{
					_isMovingStarted = true;
				}
				else
				{
					_isMovingStarted = false;
				}
				
				_startYPosition = _mapCameraTransform.localPosition.y;
				_startMovingTime = Time.time;
				_startTouchButton = _isMovingStarted ? GetMapButton(touch.Position) : null;
				_presedButton = null;

				// OnPress comes before the enabled check, so closed buttons receive it but are
				// then dropped and cannot be clicked.
				if(_startTouchButton != null)
					_startTouchButton.OnPress();
				
				if(_startTouchButton != null && !_startTouchButton.IsEnabled)
						_startTouchButton = null;
				
				_isScrollWork = false;
				
				break;
			case TouchPhase.Moved:

				if(!_isMovingStarted) return;
				if(_startTouchButton != null)
				{
					// Staying on the button does not scroll; leaving it turns the touch into a
					// drag and keeps the button for OnOver at release.
					if(GetMapButton(touch.Position) == _startTouchButton) return;
					
					_presedButton = _startTouchButton;
					_startTouchButton = null;
				}

				Vector3 startPosInWorld = _mapCamera.ScreenToWorldPoint(touch.StartPosition);
				Vector3 curPosInWorld = _mapCamera.ScreenToWorldPoint(touch.Position);
				Vector3 deltaPosInWorld = curPosInWorld - startPosInWorld;

				// Measured from the touch's start point: moving the finger 200 world units down
				// from camera y 1000 gives 1200 before clamping.
				_currentYPosition = LimitY(_startYPosition - deltaPosInWorld.y);
				
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				
				if(!_isMovingStarted) return;
				
				_isMovingStarted = false;
				
				if(_presedButton != null)
				{
					_presedButton.OnOver();
					_presedButton = null;
				}

				if(_startTouchButton != null)
				{
					_startTouchButton.OnClick();
					if(_startTouchButton is Level) break;
					// Non-level buttons reload the controller's data once unlocked.
					_startTouchButton.UnlockAction = _mapViewController.UpdateData;
					break;
				}
				
				// 160 pixels at 320 dpi is 0.5 inch, long enough for inertia if released within
				// 0.6 s.
				float touchInchesLength = Mathf.Abs(touch.TotalDeltaPosition.y) / Screen.dpi;
				
				if(Time.time - _startMovingTime < MaxTouchTimeToScroll && touchInchesLength >= MinTouchInchesToScroll)
					StartScroll(touch);
				else
					_toYPosition = _currentYPosition;
				
				break;
		}
	}

	//Инициализация инерции.
	private void StartScroll(InputUtils.TouchInfo touch)
	{
		float deltaTime = Time.time - _startMovingTime;
		// Screen heights per second, halved and negated: 540 pixels up on a 1080-pixel screen in
		// 0.25 s gives -1.
		float yVelocity = -1f * ScrollingSpeedFactor * touch.TotalDeltaPosition.y / (Screen.height * deltaTime);

		float prevFinishPosition = _toYPosition;
		_toYPosition = LimitY(_currentYPosition + yVelocity * _screenWorldHeight);
		
		// A swipe in the same direction as an unfinished glide adds the glide's remaining distance
		// to the new target.
		if((prevFinishPosition > _currentYPosition && _toYPosition > prevFinishPosition) || //Доскрол еще идет
			(prevFinishPosition < _currentYPosition && _toYPosition < prevFinishPosition))
			_toYPosition = LimitY(_toYPosition + prevFinishPosition - _currentYPosition);
		
		_isScrollWork = true;

		// The glide starts at 5000 toward the target and ends when SmoothDamp slows it below 100.
		_currentVelocity = StartScrollVelocity * (_toYPosition > _currentYPosition ? 1 : -1);
	}
	
	//Симуляция медленного варианта SmoothStep
	private void Scroll()
	{
		_currentYPosition = Mathf.SmoothDamp(_currentYPosition, _toYPosition, ref _currentVelocity, ScrollingTime);

		if(Mathf.Abs(_currentVelocity) < StopScrollVelocity)
			_isScrollWork = false;
	}

	//Получить кнопку карты
	private MapButton GetMapButton(Vector2 screenPos)
	{
		Vector3 mapPos = _mapCamera.ScreenToWorldPoint(screenPos);
		return _mapViewController.GetMapButtonByPos(mapPos);
	}

	//Изменить положение камеры карты с учетом выхода за границы.
	private void SetCameraYPos(float y)
	{
		Vector3 pos = _mapCameraTransform.localPosition;
		pos.y = LimitY(y);
		_mapCameraTransform.localPosition = pos;
		// Places the coming-soon object at _maxY minus camera y, 620 for camera 1000 and _maxY
		// 1620.
		_commingSoon.localPosition = new Vector3(0, _maxY - pos.y, 0);
	}
	
	//Положение камеры по ограниченному y.
	private float LimitY(float value)
	{
		return Mathf.Clamp(value, _minY, _maxY);
	}
}
