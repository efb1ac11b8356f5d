using System;
using System.Collections.Generic;
using System.Reflection;
using DisableLogging;
using UnityEngine;

public class DebugEdit
{
    /// <summary>
    /// The width of tabs.
    /// </summary>
    private const int TabWidth = 10;
    /// <summary>
    /// The width of the profile box.
    /// </summary>
    private const int ProfileBoxWidth = 50;
    /// <summary>
    /// The height of the profile box.
    /// </summary>
    private const int ProfileBoxHeight = 20;

    /// <summary>
    /// The width for columns.
    /// </summary>
    private GUILayoutOption ColumnWidth = GUILayout.Width(150.0f);
    /// <summary>
    /// The width for smaller columns.
    /// </summary>
    private GUILayoutOption ColumnWidth2 = GUILayout.Width(75.0f);
    /// <summary>
    /// The width for smaller columns.
    /// </summary>
    private GUILayoutOption ColumnWidth3 = GUILayout.Width(37.0f);
    /// <summary>
    /// The width for gizmos.
    /// </summary>
    private GUILayoutOption GizmoWidth = GUILayout.Width(20.0f);

    /// <summary>
    /// The cached scroll position for a previous frame.
    /// </summary>
    private Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// The cached upnfold states of collections/lists.
    /// </summary>
    private Dictionary<object, CollectionInfo> collectionInfos = new Dictionary<object, CollectionInfo>();

    /// <summary>
    /// Is the debug opened?
    /// </summary>
    private bool IsOpen = false;


    #region File Open Selection
    /// <summary>
    /// The cached profile file name.
    /// </summary>
    private string profileFile = string.Empty;
    #endregion


    #region Unlock Campaign
    /// <summary>
    /// The region to unlock.
    /// </summary>
    private string unlockRegion = string.Empty;
    #endregion


    #region Time Skip
    /// <summary>
    /// The amount of time to skip.
    /// </summary>
    private string timeToSkip = string.Empty;
    #endregion


    #region Punch It
    /// <summary>
    /// The level to get heroes.
    /// </summary>
    private string punchIt = string.Empty;
    #endregion


    #region Enter Duel
    /// <summary>
    /// The name of a duel to stumble into.
    /// </summary>
    private string duelName = string.Empty;
    /// <summary>
    /// The level offset for this duel.
    /// </summary>
    private int duelLevelDelta = 0;
    /// <summary>
    /// The mastery of this duel.
    /// </summary>
    private int duelMastery = 0;
    #endregion


    #region Enum Parsing
    /// <summary>
    /// The object parent of the enum to use.
    /// </summary>
    private object EnumParent = null;
    /// <summary>
    /// The field of the enum to use.
    /// </summary>
    private FieldInfo EnumField = null;
    /// <summary>
    /// The index of the enum to use.
    /// </summary>
    private int EnumIndex = -1;
    #endregion


    public bool DrawObject(object obj, Rect drawArea, GUIStyle debugStyle) {
        int height = ProfileBoxHeight * (int)(Screen.width / 960.0f);
        bool loadScene = false;

        #region Controlling the box
        if (Application.isPlaying) {
            if (IsOpen) {
                int areaDepth = 6;
                GUI.Box(drawArea, string.Empty, debugStyle);

                #region Skip Time
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Empty, GUILayout.Width(height));
                GUILayout.Label("Skip Time:", ColumnWidth);
                timeToSkip = GUILayout.TextField(timeToSkip, ColumnWidth);
                if (GUILayout.Button("Skip", ColumnWidth2)) {
                    int time = 0;
                    if (int.TryParse(timeToSkip, out time)) {
                        BanditsSingleton<PlayerManager>.Instance.ProfileData.DebugTimeOffset += time;
                        BanditsSingleton<PlayerManager>.Instance.ForceSave();
                        BanditsSingleton<SceneManager>.Instance.TransitionToScene("TownScene", false);
                        ToggleIsOpen();
                        loadScene = !IsOpen;
                    }
                }
                GUILayout.EndHorizontal();
                #endregion

                #region Reset Profile
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Empty, GUILayout.Width(height));
                GUILayout.Label("Profile Reset", ColumnWidth);
                if (GUILayout.Button("Reset", ColumnWidth)) {
                    BanditsSingleton<DebugProfile>.Instance.LoadDefaultProfile();
                    ToggleIsOpen();
                    loadScene = !IsOpen;
                }
                GUILayout.EndHorizontal();
                #endregion

                #region Skip Tutorial
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Empty, GUILayout.Width(height));
                GUILayout.Label("Tutorial Skip", ColumnWidth);
                if (GUILayout.Button("Skip", ColumnWidth)) {
                    string story = BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownStoryEx;
                    if (story.Equals("0A") ||
                        story.Equals("1A") ||
                        story.Equals("2A") ||
                        story.Equals("3A") ||
                        story.Equals("4A") ||
                        story.Equals("5A") ||
                        story.Equals("6A") ||
                        story.Equals("7A") ||
                        story.Equals("8A")) {
                        BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownStoryEx = "9A";
                        BanditsSingleton<PlayerManager>.Instance.EnableSave = true;
                        BanditsSingleton<PlayerManager>.Instance.Save();
                        BanditsSingleton<SceneManager>.Instance.TransitionToScene("TownScene", false);
                        ToggleIsOpen();
                        loadScene = !IsOpen;
                    }
                }
                GUILayout.EndHorizontal();
                #endregion

                #region Punch It
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Empty, GUILayout.Width(height));
                GUILayout.Label("UUDDLRLRABSS:", ColumnWidth);
                punchIt = GUILayout.TextField(punchIt, ColumnWidth);
                if (GUILayout.Button("Punch It", ColumnWidth2)) {
                    int level = 0;
                    if (int.TryParse(punchIt, out level)) {
                        level = Mathf.Clamp(level, 1, 110);
                        List<CharacterDataManager.ClassData> classes = BanditsSingleton<CharacterDataManager>.Instance.PlayableClasses();
                        for (int i = 0; i < classes.Count; ++i) {
                            HeroProfile hero = BanditsSingleton<PlayerManager>.Instance.AddHeroRaw(classes[i].Character.Character, CharacterDataManager.StartRank(classes[i].Rarity));
                            hero.HeroTrainingLevel = 10;
                            hero.HeroLevel = level;
                        }
                        BanditsSingleton<PlayerManager>.Instance.ForceSave();
                        BanditsSingleton<SceneManager>.Instance.TransitionToScene("TownScene", false);
                        ToggleIsOpen();
                        loadScene = !IsOpen;
                    }
                }
                GUILayout.EndHorizontal();
                #endregion

                #region Complete Campaign
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Empty, GUILayout.Width(height));
                GUILayout.Label("Unlock Campaign", ColumnWidth);
                if (GUILayout.Button("Unlock", ColumnWidth)) {
                    for (int i = 0; i < BanditsSingleton<ZoneDataManager>.Instance.ParsedZones.Count; ++i) {
                        ZoneDataManager.ZoneData zoneData = BanditsSingleton<ZoneDataManager>.Instance.ParsedZones[i];
                        for (int j = 0; j < zoneData.ZoneRegions.Count; ++j) {
                            ZoneDataManager.RegionData regionData = zoneData.ZoneRegions[j];
                            BanditsSingleton<PlayerManager>.Instance.CompleteRegion(regionData, ZoneDataManager.Mastery.Bronze);
                            BanditsSingleton<PlayerManager>.Instance.CompleteRegion(regionData, ZoneDataManager.Mastery.Silver);
                            BanditsSingleton<PlayerManager>.Instance.CompleteRegion(regionData, ZoneDataManager.Mastery.Gold);
                            BanditsSingleton<PlayerManager>.Instance.CompleteRegion(regionData, ZoneDataManager.Mastery.Champion);
                        }
                    }
                    BanditsSingleton<PlayerManager>.Instance.ForceSave();
                    BanditsSingleton<SceneManager>.Instance.TransitionToScene("TownScene", false);
                    ToggleIsOpen();
                    loadScene = !IsOpen;
                }
                GUILayout.EndHorizontal();
                #endregion

                // town specific features
                if (Application.loadedLevelName.Equals("TownScene")) {
                    #region Enter Duel
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(string.Empty, GUILayout.Width(height));
                    GUILayout.Label("Enter Duel: ", ColumnWidth);
                    duelName = GUILayout.TextField(duelName, ColumnWidth2);
                    if (!int.TryParse(GUILayout.TextField(duelLevelDelta.ToString(), ColumnWidth3), out duelLevelDelta)) {
                        duelLevelDelta = 0;
                    }
                    if (!int.TryParse(GUILayout.TextField(duelMastery.ToString(), ColumnWidth3), out duelMastery)) {
                        duelMastery = 0;
                    }
                    duelMastery = Mathf.Clamp(duelMastery, 0, 3);
                    if (GUILayout.Button("Enter", ColumnWidth2)) {
                        ZoneDataManager.Mastery mastery = ZoneDataManager.Mastery.Bronze;
                        switch (duelMastery) {
                            case 1:
                                mastery = ZoneDataManager.Mastery.Silver;
                                break;
                            case 2:
                                mastery = ZoneDataManager.Mastery.Gold;
                                break;
                            case 3:
                                mastery = ZoneDataManager.Mastery.Champion;
                                break;
                        }
                        DuelDataManager.DuelData duel = BanditsSingleton<DuelDataManager>.Instance.FindDuel(duelName, mastery);
                        if (duel == null) {
                            DisableLogging.Logger.LogError("Could not find duel with name " + duelName + ".");
                        }
                        else {
                            BanditsSingleton<GameManager>.Instance.StartTownDuel(duel, duelLevelDelta);
                        }
                        ToggleIsOpen();
                        loadScene = !IsOpen;
                    }
                    GUILayout.EndHorizontal();
                    ++areaDepth;
                    ++areaDepth;
                    #endregion

                    #region Show Rate Popup
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(string.Empty, GUILayout.Width(height));
                    GUILayout.Label("Show Rate Popup", ColumnWidth);
                    if (GUILayout.Button("Show", ColumnWidth)) {
                        ToggleIsOpen();
                        loadScene = !IsOpen;
                        BanditsSingleton<RatePopup>.Instance.OpenPopup();
                    }
                    GUILayout.EndHorizontal();
                    ++areaDepth;
                    #endregion
                }

                // starting area
                Rect area = new Rect(drawArea);
                area.y += height * areaDepth;
                area.height -= height * areaDepth;
                GUILayout.BeginArea(area);
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(area.width), GUILayout.Height(area.height));
                DrawObject(obj, 0);
                GUILayout.EndScrollView();
                GUILayout.EndArea();
                // end area
            }
            if (GUI.Button(new Rect(drawArea.x, drawArea.y, height, height), IsOpen ? "-" : "+")) {
                ToggleIsOpen();
                loadScene = !IsOpen;
            }
        }
        #endregion

        return loadScene;
    }
    /// <summary>
    /// Toggles the IsOpen state.
    /// </summary>
    private void ToggleIsOpen() {
        IsOpen = !IsOpen;
        if (BanditsSingleton<CameraDrag>.Initialized) {
            if (IsOpen) {
                ++BanditsSingleton<CameraDrag>.Instance.EnableInput;
            }
            else {
                --BanditsSingleton<CameraDrag>.Instance.EnableInput;
            }
        }
        tk2dUIManager.Instance.InputEnabled = !IsOpen;
    }

    /// <summary>
    /// Draws an editable object that is not of an IEnumerable type recursively.
    /// </summary>
    /// <param name="obj">The editable object.</param>
    /// <param name="depth">The depth info for layout nesting.</param>
    private void DrawObject(object obj, int depth) {
        if (obj == null) { return; }

        if (AddCollectionToggle(obj, obj.ToString(), depth)) {
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            for (int i = 0; i < fields.Length; ++i) {
                DrawField(obj, fields[i], depth + 1);
            }
        }
    }
    /// <summary>
    /// Draw a field for an editable object.
    /// </summary>
    /// <param name="parent">The editable object.</param>
    /// <param name="field">The field object.</param>
    /// <param name="depth">The depth info for layout nesting.</param>
    private void DrawField(object parent, FieldInfo field, int depth) {
        object valueObj = field.GetValue(parent);
        if (valueObj == null) {
            DisableLogging.Logger.Log(parent + ": " + field.Name + " is not initialized for editing");
            return;
        }

        Type valueType = valueObj.GetType();
        if (IsBasicType(valueType)) {
            GUILayout.BeginHorizontal();
            GUILayout.Label(string.Empty, GUILayout.Width(depth * TabWidth));
            GUILayout.Label(field.Name, ColumnWidth);
            string valueStr = GUILayout.TextField(valueObj.ToString(), ColumnWidth);
            GUILayout.EndHorizontal();

            // try to parse the string value.
            if (valueType == typeof(System.Int32)) {
                int value;
                if (int.TryParse(valueStr, out value)) {
                    field.SetValue(parent, value);
                }
            }
            else if (valueType == typeof(System.Single)) {
                float value;
                if (float.TryParse(valueStr, out value)) {
                    field.SetValue(parent, value);
                }
            }
            else if (valueType == typeof(System.Int64)) {
                long value;
                if (long.TryParse(valueStr, out value)) {
                    field.SetValue(parent, value);
                }
            }
            else if (valueType == typeof(System.Boolean)) {
                bool value;
                if (bool.TryParse(valueStr, out value)) {
                    field.SetValue(parent, value);
                }
            }
            else if (valueType == typeof(System.String)) {
                field.SetValue(parent, valueStr);
            }
        }
        else if (valueType.IsGenericType && valueObj is System.Collections.IEnumerable) {
            System.Collections.IList list = (System.Collections.IList)valueObj;
            if (AddListToggle(list, field.Name, depth)) {
                for (int i = 0; i < list.Count; ++i) {
                    if (DrawListItem(list, depth + 1, i)) {
                        break;
                    }
                }
            }
        }
        else if (valueObj is System.Enum) {
            GUILayout.BeginHorizontal();
            GUILayout.Label(string.Empty, GUILayout.Width(depth * TabWidth));
            GUILayout.Label(field.Name, ColumnWidth);
            bool enumClicked = GUILayout.Button(valueObj.ToString(), ColumnWidth);
            GUILayout.EndHorizontal();
            System.Enum enumValue;
            if (this.SelectEnum(valueObj, depth, enumClicked, parent, field, -1, out enumValue)) {
                field.SetValue(parent, enumValue);
            }
        }
        else if (valueType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Length > 0) {
            DrawObject(valueObj, depth);
        }
    }
    /// <summary>
    /// Draws a collection item for an editable IEnumerable collection object.
    /// </summary>
    /// <param name="list">The IList object.</param>
    /// <param name="depth">The depth of the item.</param>
    /// <param name="index">The index into the IList to access the item.</param>
    /// <returns>Whether the collection itemss loop should break.</returns>
    private bool DrawListItem(System.Collections.IList list, int depth, int index) {
        object valueObj = list[index];
        string valueStr;
        bool breakLoop = false;
        if (AddListItemToggle(list, depth, index, out valueStr, out breakLoop)) {
            Type valueType = valueObj.GetType();
            if (valueType == typeof(System.Int32)) {
                int value;
                if (int.TryParse(valueStr, out value)) {
                    list[index] = value;
                }
            }
            else if (valueType == typeof(System.Single)) {
                float value;
                if (float.TryParse(valueStr, out value)) {
                    list[index] = value;
                }
            }
            else if (valueType == typeof(System.Int64)) {
                long value;
                if (long.TryParse(valueStr, out value)) {
                    list[index] = value;
                }
            }
            else if (valueType == typeof(System.Boolean)) {
                bool value;
                if (bool.TryParse(valueStr, out value)) {
                    list[index] = value;
                }
            }
            else if (valueType == typeof(System.String)) {
                list[index] = valueStr;
            }
            else if (valueObj is System.Enum) {
                list[index] = System.Enum.Parse(valueType, valueStr);
            }
            else {
                FieldInfo[] fields = valueObj.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                for (int i = 0; i < fields.Length; ++i) {
                    DrawField(valueObj, fields[i], depth + 1);
                }
            }
        }
        return breakLoop;
    }
    /// <summary>
    /// Checks if the field expanded, otherwise
    /// create or maintain a CollectionInfo to track expansion between drawings.
    /// </summary>
    /// <param name="obj">The IEnumerable Collection object to check if expanded.</param>
    /// <param name="name">The name of the object.</param>
    /// <param name="depth">The depth of which to offset the drawing of the toggle.</param>
    /// <returns>Whether the collection object's content should draw.</returns>
    private bool AddCollectionToggle(object obj, string name, int depth) {
        CollectionInfo info = null;
        if (collectionInfos.ContainsKey(obj)) {
            info = collectionInfos[obj];
        }
        else {
            info = new CollectionInfo(false);
            collectionInfos[obj] = info;
        }
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Empty, GUILayout.Width(depth * TabWidth));
        info.expand = GUILayout.Toggle(info.expand, name, ColumnWidth);
        GUILayout.EndHorizontal();
        return info.expand;
    }
    /// <summary>
    /// Draws an <see cref="IList"/> toggle and all of its items.
    /// </summary>
    /// <param name="list">The object to get the root of the <see cref="IList"/>.</param>
    /// <param name="name">The name of the variable type.</param>
    /// <param name="depth">The layout depth of the toggle.</param>
    /// <returns>Whether the toggle is expanded.</returns>
    private bool AddListToggle(System.Collections.IList list, string name, int depth) {
        CollectionInfo info = null;
        if (collectionInfos.ContainsKey(list)) {
            info = collectionInfos[list];
        }
        else {
            info = new CollectionInfo(false);
            collectionInfos[list] = info;
        }
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Empty, GUILayout.Width(depth * TabWidth));
        info.expand = GUILayout.Toggle(info.expand, name, ColumnWidth);
        bool addItem = GUILayout.Button("+", GizmoWidth);
        GUILayout.EndHorizontal();
        if (addItem) {
            Type[] genericArgs = list.GetType().GetGenericArguments();
            if (genericArgs.Length > 0) {
                list.Add(Activator.CreateInstance(genericArgs[0]));
            }
        }
        return info.expand;
    }
    /// <summary>
    /// Adds a list item that is editable.
    /// </summary>
    /// <param name="list">The list to add an item of.</param>
    /// <param name="depth">The depth of a layout group to nest this.</param>
    /// <param name="index">The index of the list item.</param>
    /// <param name="value">The string value of the list item.</param>
    /// <param name="breakLoop">The out value for whether to break the loop that draws this list item.
    /// In the case of removing the item.
    /// </param>
    /// <returns>Whether the collection item's content should draw.</returns>
    private bool AddListItemToggle(System.Collections.IList list, int depth, int index, out string value, out bool breakLoop) {
        object item = list[index];
        bool removeItem = false;
        bool expanded = true;
        value = string.Empty;
        if (IsBasicType(item.GetType())) {
            GUILayout.BeginHorizontal();
            GUILayout.Label(string.Empty, GUILayout.Width(depth * TabWidth));
            GUILayout.Label(index.ToString(), ColumnWidth);
            value = GUILayout.TextField(item.ToString(), ColumnWidth);
            removeItem = GUILayout.Button("x", GizmoWidth);
            GUILayout.EndHorizontal();
        }
        else if (item is System.Enum) {
            GUILayout.BeginHorizontal();
            GUILayout.Label(string.Empty, GUILayout.Width(depth * TabWidth));
            GUILayout.Label(index.ToString(), ColumnWidth);
            bool enumClicked = GUILayout.Button(item.ToString(), ColumnWidth);
            removeItem = GUILayout.Button("x", GizmoWidth);
            GUILayout.EndHorizontal();
            System.Enum enumValue;
            if (this.SelectEnum(item, depth, enumClicked, list, null, index, out enumValue)) {
                value = enumValue.ToString();
            }
            else {
                value = item.ToString();
            }
        }
        else {
            CollectionInfo info = null;
            if (collectionInfos.ContainsKey(item)) {
                info = collectionInfos[item];
            }
            else {
                info = new CollectionInfo(false);
                collectionInfos[item] = info;
            }
            GUILayout.BeginHorizontal();
            GUILayout.Label(string.Empty, GUILayout.Width(depth * TabWidth));
            info.expand = GUILayout.Toggle(info.expand, index.ToString(), ColumnWidth);
            removeItem = GUILayout.Button("x", GizmoWidth);
            GUILayout.EndHorizontal();

            expanded = info.expand;
        }

        if (removeItem) {
            list.RemoveAt(index);
            breakLoop = true;
            return false;
        }

        breakLoop = false;
        return expanded;
    }
    /// <summary>
    /// Handles the expanding and contracting of a selectable enum field,
    /// showing all of its values.
    /// </summary>
    private bool SelectEnum(object obj, int depth, bool enumClicked, object parent, FieldInfo info, int index, out System.Enum value) {
        if (enumClicked) {
            if (IsSelected(parent, info, index)) {
                DeselectEnum();
            }
            else {
                SelectEnum(parent, info, index);
            }
        }
        if (IsSelected(parent, info, index)) {
            Array values = System.Enum.GetValues(obj.GetType());
            foreach (System.Enum val in values) {
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Empty, GUILayout.Width(depth * TabWidth));
                GUILayout.Label(string.Empty, ColumnWidth);
                bool enumValueClicked = GUILayout.Button(val.ToString(), ColumnWidth);
                GUILayout.EndHorizontal();
                if (enumValueClicked) {
                    DeselectEnum();
                    value = val;
                    return true;
                }
            }
        }
        value = (System.Enum)System.Enum.ToObject(obj.GetType(), 0);
        return false;
    }

    #region Helper Methods
    /// <summary>
    /// Determines whether this is a basic type.
    /// </summary>
    /// <param name="type">The type to check.</param>
    /// <returns>Whether the type is a basic data type.</returns>
    private bool IsBasicType(Type type) {
        if (type == typeof(System.Int32) || type == typeof(System.Single) || type == typeof(System.String) || type == typeof(System.Boolean) || type == typeof(System.Int64)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Determines whether the passed information is currently selected.
    /// </summary>
    /// <param name="parent">The parent object of the selection.</param>
    /// <param name="info">The info of the selection.</param>
    /// <param name="index">The index of the selection.</param>
    /// <returns>Whether the information is currently selected.</returns>
    private bool IsSelected(object parent, FieldInfo info, int index) {
        return this.EnumParent == parent & ((this.EnumField != null && this.EnumField == info) || (this.EnumIndex != -1 && this.EnumIndex == index));
    }
    /// <summary>
    /// Selects an enum and caches its information.
    /// </summary>
    /// <param name="parent">The parent object to select.</param>
    /// <param name="info">The field info to select.</param>
    /// <param name="index">The index of the enum to select.</param>
    private void SelectEnum(object parent, FieldInfo info, int index) {
        this.EnumParent = parent;
        this.EnumField = info;
        this.EnumIndex = index;
    }
    /// <summary>
    /// Deselects an enum and clears its cached data for the next Enum to use.
    /// </summary>
    private void DeselectEnum() {
        this.EnumParent = null;
        this.EnumField = null;
        this.EnumIndex = -1;
    }
    #endregion

    /// <summary>
    /// A private class that tracks whether an editable object is expanded.
    /// </summary>
    private class CollectionInfo {
        /// <summary>
        /// Whether the collection object is currently upn folded.
        /// </summary>
        public bool expand;

        /// <summary>
        /// The constructor for the CollectionInfo.
        /// </summary>
        /// <param name="_expand">Whether the collection object starts expanded.</param>
        public CollectionInfo(bool _expand) {
            this.expand = _expand;
        }
    }
}
