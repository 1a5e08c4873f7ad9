/*
 * Keeps on screen only the level, bonus-level and lock buttons near a vertical scroll position,
 * taking them from prefab pools and returning them as they move out of range. The constructor
 * splits each position list into bands one view height tall. UpdateData reloads progress data and
 * recycles the shown buttons. Update is called with the current y; it drops buttons outside the
 * current band and its two neighbours and adds any that are missing from those three bands.
 * GetMapButtonByPos hit-tests the shown buttons, and UpdateData must run before Update because
 * Init reads the data it loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapViewController
{
  private readonly float _viewHeight;
  private readonly MapObjectPull _levelsPull;
  private readonly MapObjectPull _bonusesPull;
  private readonly MapObjectPull _locksPull;
  /// <summary>
  /// Maps a band number to entries of (index in the original position list, position); that index +
  /// 1 becomes the button's Id.
  /// </summary>
  private readonly Dictionary<int, List<KeyValuePair<int, Vector3>>> _levelsPos;
  private readonly Dictionary<int, List<KeyValuePair<int, Vector3>>> _bonusesPos;
  private readonly Dictionary<int, List<KeyValuePair<int, Vector3>>> _locksPos;
  private readonly List<MapButton> _visibleLevels;
  private readonly List<MapButton> _visibleBonuses;
  private readonly List<MapButton> _visibleLocks;
  private List<LevelInfo> _infos;
  private List<MapSectorMeta> _sectors;
  private List<BonusLevelMeta> _metas;
  private List<int> _perfectLevelIds;
  private List<tk2dSpriteCollectionData> _avatarData;
  private Dictionary<int, KeyValuePair<LevelInfo, SocialUserInfo>> _avatars;
  private int _lastLevel;
  private float _oldY;

  /// <summary>
  /// The y of the last played level's button, for the caller to scroll to.
  /// </summary>
  public float LastPosition { get; private set; }

  public MapViewController(List<Vector3> levelsPos, List<Vector3> bonusesPos, List<Vector3> locksPos, float viewHeight)
  {
    _viewHeight = viewHeight;
    _levelsPull = new MapObjectPull("Prefabs/Map/Level", 10);
    _bonusesPull = new MapObjectPull("Prefabs/Map/BonusLevel", 1);
    _locksPull = new MapObjectPull("Prefabs/Map/Lock", 1);
    _levelsPos = this.Fragmentation(levelsPos);
    _bonusesPos = this.Fragmentation(bonusesPos);
    _locksPos = this.Fragmentation(locksPos);
    _visibleLevels = new List<MapButton>();
    _visibleBonuses = new List<MapButton>();
    _visibleLocks = new List<MapButton>();
    _avatarData = new List<tk2dSpriteCollectionData>();
  }

  public void UpdateData()
  {
    _infos = GameDbController.Instance.GetUnlockedLevelsInfos();
    _sectors = GameMapMetaManager.Instance.Meta.Sectors;
    _metas = GameMapMetaManager.Instance.Meta.BonusLevels;
    _avatars = GameDbController.Instance.GetBestFriendsProgress();
    _perfectLevelIds = LevelsService.GetPerfectLevelIds();
    _lastLevel = GameplaySettings.LastPlayedLevel;
    // Resetting to -1 makes the next Update rebuild, unless that call passes y = -1.
    _oldY = -1f;
    // Band -100 keeps only buttons in bands -101 to -99, so in practice every shown button goes
    // back to its pool and is initialised again with the new data when Update re-adds it.
    RemoveInVisible(_visibleLevels, -100, ItemType.Level);
    RemoveInVisible(_visibleBonuses, -100, ItemType.Bonus);
    RemoveInVisible(_visibleLocks, -100, ItemType.Lock);
    foreach (List<KeyValuePair<int, Vector3>> positions in _levelsPos.Values)
    {
      // Level buttons get Id = index + 1, so the last played level is the entry whose index + 1
      // equals _lastLevel.
      List<KeyValuePair<int, Vector3>> lastLevelPositions = positions.FindAll(p => p.Key + 1 == _lastLevel);
      if (lastLevelPositions.Count != 0)
        LastPosition = lastLevelPositions[0].Value.y;
    }
    // When the last played level lies beyond the map meta's last level, this falls back to the y
    // of the final entry stored under band key Count - 1.
    if (_lastLevel <= GameMapMetaManager.Instance.LastLevel)
      return;
    List<KeyValuePair<int, Vector3>> lastBand = _levelsPos[_levelsPos.Count - 1];
    LastPosition = lastBand[lastBand.Count - 1].Value.y;
  }

  public void Update(float y)
  {
    // A y that has not changed by at least 0.0001 skips all work.
    if (System.Math.Abs(_oldY - y) < 0.0001f)
    {
      _oldY = y;
    }
    else
    {
      // With a view height of 10 and y = 25 this gives band 3, so bands 2, 3 and 4 are kept or
      // filled.
      int band = Mathf.CeilToInt(y / _viewHeight);
      this.RemoveInVisible(_visibleLevels, band, ItemType.Level);
      this.RemoveInVisible(_visibleBonuses, band, ItemType.Bonus);
      this.RemoveInVisible(_visibleLocks, band, ItemType.Lock);
      for (int nearBand = band - 1; nearBand <= band + 1; ++nearBand)
      {
        if (_levelsPos.Keys.Contains(nearBand))
          this.UpdateItems(y, _levelsPos[nearBand], _visibleLevels, ItemType.Level);
        if (_bonusesPos.Keys.Contains(nearBand))
          this.UpdateItems(y, _bonusesPos[nearBand], _visibleBonuses, ItemType.Bonus);
        if (_locksPos.Keys.Contains(nearBand))
          this.UpdateItems(y, _locksPos[nearBand], _visibleLocks, ItemType.Lock);
      }
      _oldY = y;
    }
  }

  /// <summary>
  /// Levels are checked before bonuses and locks; the first rect that contains the point wins, and
  /// null is returned when none does.
  /// </summary>
  public MapButton GetMapButtonByPos(Vector2 worldPos)
  {
    foreach (MapButton button in _visibleLevels)
    {
      if (button.Rect.Contains(worldPos))
        return button;
    }
    foreach (MapButton button in this._visibleBonuses)
    {
      if (button.Rect.Contains(worldPos))
        return button;
    }
    foreach (MapButton button in _visibleLocks)
    {
      if (button.Rect.Contains(worldPos))
        return button;
    }
    return null;
  }

  private Dictionary<int, List<KeyValuePair<int, Vector3>>> Fragmentation(List<Vector3> positions)
  {
    Dictionary<int, List<KeyValuePair<int, Vector3>>> bands = new Dictionary<int, List<KeyValuePair<int, Vector3>>>();
    for (int index = 0; index < positions.Count; ++index)
    {
      // Uses the same band formula as Update and RemoveInVisible so that lookups agree; y = -5
      // with a height of 10 falls in band 0.
      int band = Mathf.CeilToInt(positions[index].y / _viewHeight);
      if (!bands.Keys.Contains(band))
        bands.Add(band, new List<KeyValuePair<int, Vector3>>());
      bands[band].Add(new KeyValuePair<int, Vector3>(index, positions[index]));
    }
    return bands;
  }

  private void UpdateItems(float y, List<KeyValuePair<int, Vector3>> pos, List<MapButton> items, ItemType type)
  {
    foreach (KeyValuePair<int, Vector3> position in pos)
    {
      // Only missing buttons are created; buttons already shown keep their state until they are
      // recycled.
      MapButton mapButton = items.Find(btn => btn.ViewId == position.Key + 1);
      if (mapButton == null)
      {
        mapButton = this.Add(type);
        mapButton.ViewId = mapButton.Id = position.Key + 1;
        mapButton.transform.position = position.Value;
        // Position and Id are set first because Init reads btn.Id.
        this.Init(type, mapButton);
        items.Add(mapButton);
      }
    }
  }

  private MapButton Add(ItemType type)
  {
    switch (type)
    {
      case ItemType.Level:
        return _levelsPull.Get();
      case ItemType.Bonus:
        return _bonusesPull.Get();
      case ItemType.Lock:
        return _locksPull.Get();
      default:
        return null;
    }
  }

  private void Init(ItemType type, MapButton btn)
  {
    switch (type)
    {
      case ItemType.Level:
        this.LevelUpdateView((btn as Level), _infos.Find(i => i.LevelId == btn.Id), _perfectLevelIds, _lastLevel);
        this.SetAvatar(btn as Level, _avatars, _lastLevel);
        break;
      case ItemType.Bonus:
        // _metas and _sectors are indexed by Id - 1, so the bonus and lock position lists must
        // follow the same order as those meta lists.
        this.BonusUpdateView(btn as BonusLevel, _infos, _metas[btn.Id - 1], _perfectLevelIds);
        break;
      case ItemType.Lock:
        this.LockUpdateView(btn as Lock, _infos, _sectors[btn.Id - 1]);
        break;
    }
  }

  private void Remove(ItemType type, MapButton item)
  {
    switch (type)
    {
      case ItemType.Level:
        _levelsPull.Set(item);
        break;
      case ItemType.Bonus:
        _bonusesPull.Set(item);
        break;
      case ItemType.Lock:
        _locksPull.Set(item);
        break;
    }
  }

  private void RemoveInVisible(List<MapButton> visible, int band, ItemType type)
  {
    for (int i = 0; i < visible.Count; ++i)
    {
      MapButton mapButton = visible[i];
      int buttonBand = Mathf.CeilToInt(mapButton.transform.position.y / _viewHeight);
      if (buttonBand < band - 1 || buttonBand > band + 1)
      {
        // Decrementing i makes the loop revisit the slot that the next item shifted into after the
        // removal.
        visible.Remove(mapButton);
        this.Remove(type, mapButton);
        --i;
      }
    }
  }

  private void LevelUpdateView(Level item, LevelInfo info, List<int> perfectLevelIds, int lastLevel)
  {
    // A level that is not unlocked is Close, the last played level is Active, and any other
    // unlocked level is Open; stars and the perfect flag are set only for unlocked levels.
    item.CurrentState = info == null ? MapButton.State.Close : (lastLevel == item.Id ? MapButton.State.Active : MapButton.State.Open);
    if (info == null)
      return;
    item.StarsCount = info.StarsCount;
    item.IsPerfect = perfectLevelIds.Contains(info.LevelId);
  }

  private void BonusUpdateView(BonusLevel item, List<LevelInfo> infos, BonusLevelMeta meta, List<int> perfectLevelIds)
  {
    LevelInfo nextLevelInfo = infos.Find(i => i.LevelId == meta.AfterLevelId + 1);
    LevelInfo bonusLevelInfo = infos.Find(i => i.LevelId == meta.LevelId);
    // Close until the level after AfterLevelId is unlocked, Active once it is but the bonus level
    // itself is not, and Open when both are.
    item.CurrentState = nextLevelInfo == null ? MapButton.State.Close : (bonusLevelInfo == null ? MapButton.State.Active : MapButton.State.Open);
    item.LevelId = meta.LevelId;
    if (bonusLevelInfo == null)
      return;
    item.StarsCount = bonusLevelInfo.StarsCount;
    item.IsPerfect = perfectLevelIds.Contains(bonusLevelInfo.LevelId);
  }

  private void LockUpdateView(Lock item, List<LevelInfo> infos, MapSectorMeta sector)
  {
    item.LockViewId = sector.EndSectorLockInfo.ViewId;
    LevelInfo lastLevelInfo = infos.Find(i => i.LevelId == sector.LastLevelIndex);
    LevelInfo nextSectorLevelInfo = infos.Find(i => i.LevelId == sector.LastLevelIndex + 1);
    // Open when the next sector's first level (LastLevelIndex + 1) is unlocked. Otherwise Close,
    // unless the sector's last level is unlocked with at least one star, which gives Active. For
    // example, a last level unlocked with 2 stars and a locked next level gives Active.
    item.CurrentState = nextSectorLevelInfo != null ? MapButton.State.Open : (lastLevelInfo == null || lastLevelInfo.StarsCount == 0 ? MapButton.State.Close : MapButton.State.Active);
    item.LockId = sector.LastLevelIndex;
  }

  private void SetAvatar(Level item, Dictionary<int, KeyValuePair<LevelInfo, SocialUserInfo>> avatars, int lastLevel)
  {
    // The last played level shows the player's own photo when a user id and its info exist.
    // Otherwise, and for every other level, it shows the best friend recorded for that level id,
    // if there is one.
    if (lastLevel == item.Id)
    {
      string userId = SocialNetwork.Get.UserId;
      if (string.IsNullOrEmpty(userId))
        return;
      SocialUserInfo friendInfo = GameDbController.Instance.GetFriendInfo(userId);
      if (friendInfo != null)
      {
        item.SetAvatar(friendInfo.GetActualPhoto, _avatarData);
        return;
      }
    }
    if (!avatars.ContainsKey(item.Id))
      return;
    item.SetAvatar(avatars[item.Id].Value.GetActualPhoto, _avatarData);
  }

  /// <summary>
  /// Chooses which pool, position map and view update are used.
  /// </summary>
  private enum ItemType
  {
    Level,
    Bonus,
    Lock,
  }
}
