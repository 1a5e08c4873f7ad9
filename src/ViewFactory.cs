/*
 * Builds view objects for the game model. Candy views come from an object pool keyed by resource
 * path, while fruits, cells and cell status markers are instantiated from prefabs set in the
 * inspector. Awake stores this component in a static field, registers candy pools only on the
 * first run (guarded by a static flag) and maps cell types to prefabs. The static Create methods
 * read that instance, so they depend on this component being alive. Each pool gets a clear action
 * that resets a freed candy before reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Виювфактори
/// Создает вью планшеток и состояний планшеток
/// </summary>
public class ViewFactory : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// These sizes are passed to AddObjectToPool for each path. Ordinary candies get 5 per colour,
    /// and bombs and bows get 0.
    /// </summary>
    private const int OrdinaryCandyPoolSize = 5;
    private const int CrossCandyPoolSize = 1;
    private const int TwistCandyPoolSize = 1;
    private const int JockerCandyPoolSize = 1;
    private const int BombCandyPoolSize = 0;
    private const int BowCandyPoolSize = 0;
    #endregion

    public GameObject BlackberryView;
    public GameObject WatermelonView;

    public GameObject JellyCell;
    public GameObject StarJellyCell;
    public GameObject LockedCell;
    public GameObject IceCell;
    public GameObject PopcornCell;
    public GameObject PopcornPecsCell;
    public GameObject GumCell;
    public GameObject SpawnPointCell;
    public GameObject BasketCell;
    public GameObject CannonCell;
    public GameObject PortalIn;
    public GameObject PortalOut;

    public GameObject BonusTimeView;

    // Словарь запоминает ссылки на префабы для удобного вызова значения 
    private readonly Dictionary<Type, GameObject> _prefabsByType = new Dictionary<Type, GameObject>();
    //предоставляет доступ к компоненту, без обращения к инстанции
    private static ViewFactory _instance;
    //Для проверки на созданнные пулы
    public static bool ObjectsPoolInited;

    //Вызывается при старте вью фэктори
    private void Awake()
    {
        //предоставление доступа к компоненту 
        _instance = this;
        //регистрация пулов для фэктори
        InitializeObjectsPool();
        //регистрация префабов
        InitPrefabsDictionary();
    }
    //отключение возможности использовать компонент
    private void OnDestroy()
    {
        // After this, the static Create methods that read the instance hit a null reference.
        _instance = null;
    }
    //Создает пулы,если они не созданы
    private void InitializeObjectsPool()
    {
        // The flag is static and not reset here, so a later ViewFactory, for example after a scene
        // reload, skips registration.
        if (ObjectsPoolInited)
        {
            return;
        }

        //Создание ссылки на экземпляр ObjetctsPool
        ObjectsPool objPool = ObjectsPool.Instance;
        //Перебирает все значения enum CandyColors
        foreach (CandyColors value in Enum.GetValues(typeof(CandyColors)))
        {
            //присваивание переменной цвета
            string color = value.ToString();
            /*
             Создание путей для обычных планшеток, для прокрутчика с горизонтальной анимацией,
             для прокрутчика с вертикальной анимацией, для бомб, которые были произведены из прокрутчика
            */
            string ordinaryCandy = "Prefabs/Candy/Ordinary/Ordinary" + color + "Candy";
            // For Red this gives Prefabs/Candy/Cross/CrossRedCandy. CreateCandyView must rebuild
            // exactly these strings from folder and name, or GetObject asks for an unregistered
            // path.
            string crossCandy = "Prefabs/Candy/Cross/Cross" + color + "Candy";
            string twistCandyVertical = "Prefabs/Candy/TwistVertical/Twist" + color + "Candy";
            string twistCandyHorisontal = "Prefabs/Candy/TwistHorisontal/Twist" + color + "Candy";
            string bombCandy = "Prefabs/Candy/Bomb/Bomb" + color + "Candy";

            //Создание свойств для пулов
            objPool.AddObjectToPool(ordinaryCandy, OrdinaryCandyPoolSize, null, ClearCandy, true);
            objPool.AddObjectToPool(crossCandy, CrossCandyPoolSize, null, ClearCrossCandy, true);
            objPool.AddObjectToPool(twistCandyVertical, TwistCandyPoolSize, null, ClearCandy, true);
            objPool.AddObjectToPool(twistCandyHorisontal, TwistCandyPoolSize, null, ClearCandy, true);
            objPool.AddObjectToPool(bombCandy, BombCandyPoolSize, null, ClearCandy, true);
        }
        //Создание пулов
        //пул джокеров
        objPool.AddObjectToPool("Prefabs/Candy/Jocker/JockerCandy", JockerCandyPoolSize, go => go.transform.localScale = Vector3.one, ClearCandy, true);
        //пул бантиков
        objPool.AddObjectToPool("Prefabs/Candy/Bow/BowCandy", BowCandyPoolSize, null, ClearCandy, true);
        //указывается, что пулы уже созданы
        ObjectsPoolInited = true;
    }

    #region FreeObjectsAction()
    /// <summary>
    /// Runs the common cleanup, then resets each direct child's scale to one. Deeper descendants
    /// are left unchanged.
    /// </summary>
    private void ClearCrossCandy(GameObject go)
    {
        ClearCandy(go);

        Transform trans = go.transform;
        for(int i = 0; i < trans.childCount; i++)
        {
            trans.GetChild(i).localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Runs on a freed candy. It disables each UITweener on the root and clears its finish
    /// callbacks, so an old tween cannot call into the next user. It then stops the root and child
    /// animations and calls Clear on the view. The object must carry a BaseCandyView.
    /// </summary>
    private void ClearCandy(GameObject go)
    {
        Array.ForEach(go.GetComponents<UITweener>(), tweener =>
        {
            tweener.enabled = false;
            tweener.onFinished.Clear();
        });

        if (go.animation != null)
        {
            go.animation.Stop();
        }

        Array.ForEach(go.GetComponentsInChildren<Animation>(), a => a.Stop());
        go.GetComponent<BaseCandyView>().Clear();
    }
    #endregion
    //Регистрация префабов
    private void InitPrefabsDictionary()
    {
        // Keys are exact runtime types. CreateCellView looks up cell.GetType(), so a subclass of a
        // listed type is not found and gets null. Add throws on a duplicate key, so each type may
        // appear once.
        _prefabsByType.Add(typeof(BlackberryFruit), BlackberryView);
        _prefabsByType.Add(typeof(WatermelonFruit), WatermelonView);

        _prefabsByType.Add(typeof(JellyCell), JellyCell);
        _prefabsByType.Add(typeof(StarJellyCell), StarJellyCell);
        _prefabsByType.Add(typeof(LockedCell), LockedCell);
        _prefabsByType.Add(typeof(IceCell), IceCell);
        _prefabsByType.Add(typeof(PopcornCell), PopcornCell);
        _prefabsByType.Add(typeof(GumCell), GumCell);
        _prefabsByType.Add(typeof(PopcornPecsCell), PopcornPecsCell);
        _prefabsByType.Add(typeof(CannonCell), CannonCell);
    }
    #region CreateCandyViews()
    /// <summary>
    /// Fruits are fresh instances of the inspector prefabs, not pooled. An unlisted fruit type
    /// returns null.
    /// </summary>
    private static BaseCandyView CreateFruitCandyView(IFruit fruit)
    {
        if (fruit is BlackberryFruit)
        {
            return (Instantiate(_instance.BlackberryView) as GameObject).GetComponent<BaseCandyView>();
        }
        if (fruit is WatermelonFruit)
        {
            return (Instantiate(_instance.WatermelonView) as GameObject).GetComponent<BaseCandyView>();
        }
        return null;
    }

    private static BaseCandyView CreateBowCandyView()
    {
        return CreateCandyView("Bow/", "BowCandy");
    }

    /// <summary>
    /// Builds the pool key from folder and name. Ordinary/ and OrdinaryBlueCandy give
    /// Prefabs/Candy/Ordinary/OrdinaryBlueCandy. Scale, rotation and name are reset because a
    /// pooled object may keep them from earlier use.
    /// </summary>
    private static BaseCandyView CreateCandyView(string folder, string prefabName)
    {
        GameObject foundObject = ObjectsPool.Instance.GetObject("Prefabs/Candy/" + folder + prefabName, true);
        foundObject.transform.localScale = Vector3.one;
        foundObject.transform.eulerAngles = Vector3.zero;
        foundObject.name = prefabName;

        return foundObject == null ? null : foundObject.GetComponent<BaseCandyView>();
    }

    private static BaseCandyView CreateJockerCandyView()
    {
        return CreateCandyView("Jocker/", "JockerCandy");
    }

    private static BaseCandyView CreateTwistCandyView(TwistCandy candy)
    {
        // The Vertical disposition uses the TwistVertical folder, and every other value uses
        // TwistHorisontal.
        return CreateCandyView(candy.Disposition == Disposition.Vertical ? "TwistVertical/" : "TwistHorisontal/", "Twist" + candy.Color + "Candy");
    }

    private static BaseCandyView CreateOrdinaryCandyView(OrdynaryCandy candy)
    {
        BaseCandyView ordCandyView = CreateCandyView("Ordinary/", "Ordinary" + candy.Color + "Candy");
        // The bonus-time marker is a fresh instance, not pooled. The cast needs an
        // OrdynaryCandyView on the ordinary prefab.
        if (candy.WithBonusTime)
        {
            (ordCandyView as OrdynaryCandyView).AddAdditionalView(Instantiate(_instance.BonusTimeView) as GameObject);
        }
        return ordCandyView;
    }

    private static BaseCandyView CreateCrossCandyView(CrossCandy candy)
    {
        return CreateCandyView("Cross/", "Cross" + candy.Color + "Candy");
    }

    private static BaseCandyView CreateBombCandyView(BombCandy candy)
    {
        BombCandyView bombCandyView = CreateCandyView("Bomb/", "Bomb" + candy.Color + "Candy") as BombCandyView;

        bombCandyView.SetTimer(candy.Timer);

        return bombCandyView;
    }

    /// <summary>
    /// Checks run in order and the first match wins, so a candy that passes several checks gets the
    /// earliest one's view. An unmatched type logs an error and returns null.
    /// </summary>
    public static BaseCandyView CreateCandyView(ICandy candy)
    {
        if (candy is IFruit)
        {
            return CreateFruitCandyView(candy as IFruit);
        }

        if (candy is JockerCandy)
        {
            return CreateJockerCandyView();
        }

        if (candy is TwistCandy)
        {
            return CreateTwistCandyView(candy as TwistCandy);
        }

        if (candy is CrossCandy)
        {
            return CreateCrossCandyView(candy as CrossCandy);
        }

        if (candy is BombCandy)
        {
            return CreateBombCandyView(candy as BombCandy);
        }

        if (candy is OrdynaryCandy)
        {
            return CreateOrdinaryCandyView(candy as OrdynaryCandy);
        }

        if (candy is BowCandy)
        {
            return CreateBowCandyView();
        }

        Debug.LogError("Can't create candy with type: " + candy);
        return null;
    }
    #endregion

    // Получает вью из префаба
    public static BaseCellView CreateCellView(ICell cell)
    {
        // Crystal cells skip the type map and load a prefab by colour name, e.g.
        // Prefabs/Cell/Crystal/RedCrystalCell. Resources.Load runs on every such call.
        if (cell is CrystalCell)
        {
            GameObject crystalPrefab = Instantiate(Resources.Load("Prefabs/Cell/Crystal/" + ((cell as CrystalCell).Color) + "CrystalCell")) as GameObject;
            return crystalPrefab.GetComponent<BaseCellView>();
        }

        if (!_instance._prefabsByType.ContainsKey(cell.GetType()))
        {
            return null;
        }
        GameObject prefab = _instance._prefabsByType[cell.GetType()];
        GameObject foundObject = Instantiate(prefab) as GameObject;

        if (cell is GumCell)
        {
            // Only the gum piece with child index 1 starts active, and the other pieces are
            // created hidden.
            int childIndex = (cell as GumCell).ChieldIndex;
            foundObject.GetComponent<GumCellView>().InitGumView(childIndex);
            foundObject.SetActive(childIndex == 1);
        }

        if(cell is CannonCell)
        {
            int lockStage = (cell as CannonCell).LockStage;
            foundObject.GetComponent<CannonCellView>().InitCannonView(lockStage);
        }

        return foundObject == null ? null : foundObject.GetComponent<BaseCellView>();
    }
    
    //Прорисовка статусов
    public static void AddCellStatusSprites(Transform parent, FreeCell cell)
    {
        // Each true flag adds its own marker, so one cell can get several. Portals sit at z -3.5
        // and the rest at the default -2.
        InitCellIfNeed(cell.IsSpawnPoint, _instance.SpawnPointCell, parent, "SpawnPoint");
        InitCellIfNeed(cell.IsFruitsBasket, _instance.BasketCell, parent, "Basket");
        InitCellIfNeed(cell.IsPortalIn, _instance.PortalIn, parent, "PortalIn", -3.5f);
        InitCellIfNeed(cell.IsPortalOut, _instance.PortalOut, parent, "PortalOut", -3.5f);
    }

    private static void InitCellIfNeed(bool property, GameObject prefab, Transform parent, string spriteName, float deltaZ = -2f)
    {
        if (!property)
        {
            return;
        }

        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = parent;
        // Setting parent keeps the world position, so localPosition is set afterwards to put the
        // marker at the cell's origin with only a z offset.
        go.transform.localPosition = new Vector3(0f, 0f, deltaZ);
        go.transform.name = spriteName;
    }
}
