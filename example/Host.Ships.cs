// The host's part for ships, support units (SE, AE, satellites) and devices: the lobby's aircraft screen and support
// units, the panels these screens load from Resources, and the device configs on GameManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Boot
{
    /// <summary>
    /// Loads the device configs onto GameManager; the box art gets one blank sprite per TypeRare
    /// value, so a new rarity gets a sprite without a change here.
    /// </summary>
    static partial void ShipsBoot(GameManager gm)
    {
        gm.dataSkillPH90 = Asset<DataSkillPH90Config>("DataSkillPH90Config");
        gm.dataSetDevice = Asset<DataSetDevice>("DataSetDevice");
        gm.dataSetDevice.listSprBoxLvlRara = Blanks<Sprite>("UI/Device/BoxRare", Enum.GetValues(typeof(TypeRare)).Length);
    }

    /// <summary>
    /// Fills the lobby's ship and support-unit data and builds the lobby objects that show them.
    /// The assets come first, because the aircraft screen and the unit elements read from
    /// lobby.dataLobby.
    /// </summary>
    static partial void ShipsLobby(UIMainMenuController lobby)
    {
        var data = lobby.dataLobby;
        data.dataCombine = Asset<DataCombineConfig>("DataCombineConfig");
        data.dataCombine.listSprRandomCombine = Blanks<Sprite>("UI/Device/RandomCombine", Enum.GetValues(typeof(TypeRare)).Length);
        // ShipsArt gives every Sprite list or array on the asset the same length n, so these
        // counts must cover the largest index each config uses.
        data.dataUIDevice = ShipsArt(ScriptableObject.CreateInstance<DataUIDeviceConfig>(), "UI/Device", 9); // per set type (9), cell level and star
        data.dataUIAircraftLobbyConfig = ShipsArt(ScriptableObject.CreateInstance<DataUIAircraftLobbyConfig>(), "UI/Aircraft", 8); // per passive skill
        data.dataUISELobby = ShipsArt(ScriptableObject.CreateInstance<DataUISELobbyConfig>(), "UI/SE", 5);
        data.dataUIAELobby = ShipsArt(ScriptableObject.CreateInstance<DataUIAELobbyConfig>(), "UI/AE", 6);
        data.dataUISatelliteLobbyConfig = ShipsArt(ScriptableObject.CreateInstance<DataUISatelliteLobbyConfig>(), "UI/Satellite", 5);
        data.listIconSpecialEvoleShip = Blanks<Sprite>("UI/Aircraft/Rare", Enum.GetValues(typeof(TypeRare)).Length).ToArray();
        lobby.aircraftController = ShipsUi(Child<AircraftController>(lobby, "AircraftController"));
        // The support units flying beside the lobby ship, one per type, hidden until shown.
        lobby.transPosSEUpgrade = Child<Transform>(lobby, "PosSEUpgrade");
        // Each SE object carries both its menu element and its SELobby on the same GameObject, and
        // the SELobby fires through its own bullet controller.
        lobby.listSEOnUpgrade = new List<ElementSEMainMenu>(Many(lobby, "SE", 5, t =>
        {
            t.gameObject.SetActive(false);
            var e = t.gameObject.AddComponent<ElementSEMainMenu>();
            e.seLobby = t.gameObject.AddComponent<SELobby>();
            e.seLobby.baseBulletController = ShipsGun(t);
            return e;
        }));
        lobby.listAE = new List<ElementAEMainMenu>(Many(lobby, "AE", 6, t =>
        {
            t.gameObject.SetActive(false);
            var e = t.gameObject.AddComponent<ElementAEMainMenu>();
            e.aeLobby = t.gameObject.AddComponent<AELobby>();
            e.aeLobby.baseBulletController = ShipsGun(t);
            return e;
        }));
        // The satellites are numbered by their position: Satellite0 gets TypeSatellite value 0,
        // Satellite4 gets value 4. This holds only while the enum's values run 0..4 in this order.
        var satellites = Many(lobby, "Satellite", 5, t =>
        {
            t.gameObject.SetActive(false);
            return ShipsUi(t.gameObject.AddComponent<ElementSatelliteMenu>());
        });
        for (int i = 0; i < satellites.Length; i++) satellites[i].type = (SkyForce.TypeSatellite)i;
        lobby.listElementSatellite = new List<ElementSatelliteMenu>(satellites);
    }

    static partial void ShipsResources()
    {
        // Registers each panel the ship and device screens load from Resources, filling each
        // panel's fields with ShipsUi.
        Prefab<AircraftSelectPanel>("UI/UIShip/CanvasSelectAircraft", c =>
        {
            // ShipsUi leaves list-of-list fields null, because their element type is a List and
            // not a component. That is why the passive-skill grid below is set by hand: nine
            // ships, each with three skills typed 0..2.
            ShipsUi(c);
            // Each ship's passive skills (AOE, ATK, HP), shown while that ship is selected.
            Set(c, "listSkillPassiveShip", new List<List<ElementSkillPassive>>(Many(c, "SkillsShip", 9, t =>
            {
                var skills = Many(t, "Skill", 3, k => ShipsUi(k.gameObject.AddComponent<ElementSkillPassive>()));
                for (int i = 0; i < skills.Length; i++) skills[i].type = (SkyForce.TypeSkillPassive)i;
                return new List<ElementSkillPassive>(skills);
            })));
            Set(c, "prefabsFxUpgrade", PrefabObject("FxUpgrade"));
        });
        Prefab<UpgradePassiveSkillPanel>("UI/UIUpgradeSkill/CanvasUpgrdePassiveSkill", c =>
        {
            ShipsUi(c);
            // This only works after ShipsUi, which builds the three descriptions (ShipsCounts)
            // that get their skill types here.
            var des = ShipsGet<List<ElementDescriptionPassiveSkill>>(c, "listElementDesPassiveSkill");
            for (int i = 0; i < des.Count; i++) des[i].type = (SkyForce.TypeSkillPassive)i;
        });
        Prefab<SESelectPanel>("UI/UISE/CanvasSelectSE", c => ShipsUnits<ElementSE>(c, 5));
        Prefab<AESelectPanel>("UI/UIAE/CanvasSelectAE", c =>
        {
            // Unlike the other support-unit panels, this one is edited after it is built: the side
            // markers exist only once ShipsUi has made them.
            ShipsUnits<ElementAE>(c, 6);
            ShipsGet<Image>(c, "imgAELeft").enabled = ShipsGet<Image>(c, "imgAERight").enabled = false; // the side markers, unlit until the code marks one
        });
        Prefab<SatelliteSelectPanel>("UI/UISatellite/CanvasSelectSatellite", c =>
        {
            ShipsUnits<ElementSatellite>(c, 5);
            // Each satellite's skill, shown while that satellite is selected.
            Set(c, "listSkillPassiveSatellite", new List<List<ElementSkillSatellite>>(Many(c, "SkillSatellite", 5, t =>
                new List<ElementSkillSatellite> { ShipsUi(t.gameObject.AddComponent<ElementSkillSatellite>()) })));
            // The list is read back through reflection and typed by index: entry i's single skill
            // gets TypeSkillSatellite value i.
            var skills = ShipsGet<List<List<ElementSkillSatellite>>>(c, "listSkillPassiveSatellite");
            for (int i = 0; i < skills.Count; i++) skills[i][0].type = (SkyForce.TypeSkillSatellite)i;
        });
        Prefab<UnlockShipPanel>("UI/UIShip/CanvasUnlockShip", c => ShipsUi(c));
        Prefab<UnlockSEPanel>("UI/UISE/CanvasUnlockSE", c => ShipsUi(c));
        Prefab<UnlockAEPanel>("UI/UIAE/CanvasUnlockAE", c => ShipsUi(c));
        Prefab<UnlockSatellitePanel>("UI/UISatellite/CanvasUnlockSatellite", c => ShipsUi(c));
        Prefab<UpgradeSkillSatellitePanel>("UI/UIUpgradeSkill/CanvasUpgrdeSkillSatellite", c =>
        {
            // One skill description per satellite, in TypeSatellite order.
            var des = new List<ElementDesSkillSatellite> { Child<LaserBeam>(c, "LaserBeam"), Child<DoranDefence>(c, "DoranDefence"), Child<SunShines>(c, "SunShines"), Child<FireRing>(c, "FireRing"), Child<VT1Skill>(c, "VT1Skill") };
            // Each description is filled at depth 1, so its nested project elements go down two
            // more levels at most. The list is set before ShipsUi(c), so the panel's own pass
            // skips the field instead of rebuilding it as an empty list.
            for (int i = 0; i < des.Count; i++) { ShipsUi(des[i], 1); des[i].type = (SkyForce.TypeSkillSatellite)i; }
            Set(c, "listElementSkillSatellite", des);
            ShipsUi(c);
        });
        Prefab<PopupInfoEvoleShip>("UI/UIShip/PopupInfoEvolveShip", c => ShipsUi(c));
        Prefab<SkinShipController>("UI/UISkinShip/CanvasSkinShip", c => ShipsUi(c));
        // One device element, shared by the upgrade screen below as its prefabDevice.
        var device = ShipsDevice<ElementDevice>("ElementDevice");
        Prefab<CanvasEquipDevices>("UI/UIDevices/CanvasDevices", c =>
        {
            ShipsUi(c);
            var sets = ShipsGet<List<ElementSetDevice>>(c, "listSetDevices");
            // ShipsCounts gives nine sets; set i gets TypeSetDevices value i.
            for (int i = 0; i < sets.Count; i++) sets[i].type = (TypeSetDevices)i; // one per set type
        });
        Prefab<CanvasUpgradeDevices>("UI/UIDevices/CanvasUpgradeDevices", c => { Set(c, "prefabDevice", device); ShipsUi(c); });
        Prefab<CanvasSellDevice>("UI/UIDevices/CanvasSellDevice", c => ShipsUi(c));
        Prefab<CanvasDetailSet>("UI/UIDevices/CanvasDetailDevices", c => ShipsUi(c));
        Prefab<CanvasDetailDeviceCombo>("UI/UIDevices/CanvasDetailDeviceCombine", c => ShipsUi(c));
        Prefab<InfoBoxDeviceMain>("UI/UIDevices/PopupInfoBoxDevice", c => ShipsUi(c));
        Prefab<CanvasResultCombine>("UI/UIDevices/CanvasResultCombine", c => ShipsUi(c));
        Prefab<CanvasCombineDevices>("UI/UIDevices/CanvasCombine", c =>
        {
            // The three catalog prefabs are set before ShipsUi, so ShipsUi finds the field
            // non-null and keeps them.
            Set(c, "listElementDevices", new List<ElementDevice> { ShipsDevice<ElementCombineGun>("ElementCombineGun"), ShipsDevice<ElementCombineWing>("ElementCombineWing"), ShipsDevice<ElementCombineArmor>("ElementCombineArmor") });
            // The merge preview, one per catalog.
            Set(c, "listElementDisplayMerge", new List<ElementDevice> { ShipsUi(Child<ElementCombineGun>(c, "MergeGun")), ShipsUi(Child<ElementCombineWing>(c, "MergeWing")), ShipsUi(Child<ElementCombineArmor>(c, "MergeArmor")) });
            ShipsUi(c);
        });
    }

    // A support-unit screen: one element and one select button per unit type (n), then its other pieces.
    static void ShipsUnits<T>(BaseUpgrade panel, int n) where T : ElementShip
    {
        // Both lists are set before ShipsUi(panel), which skips fields that are already set.
        // Without this, the ShipsCounts entries (nine each) would size them instead of n (five or
        // six).
        Set(panel, "listShips", new List<ElementShip>(Many(panel, "Unit", n, t => (ElementShip)ShipsUi(t.gameObject.AddComponent<T>(), 1))));
        Set(panel, "listBtnSelect", new List<Button>(Many(panel, "BtnSelect", n, t => t.gameObject.AddComponent<Button>())));
        ShipsUi(panel);
    }

    // A lobby support unit's gun: the bullet controller with its shot, as the lobby ship has.
    static BulletController ShipsGun(Component unit)
    {
        // The shot is added to the same GameObject as the controller.
        var bullets = unit.gameObject.AddComponent<BulletController>();
        bullets.bullet = unit.gameObject.AddComponent<UbhNwayShot>();
        return bullets;
    }

    // How many entries the scene gives a list or array field, by field name (lists not named here stay empty).
    static readonly Dictionary<string, int> ShipsCounts = new Dictionary<string, int>
    {
        ["listObjStar"] = 5, ["listCellEquipDevice"] = 6, ["listObjNotiCell"] = 6, ["listSetDevices"] = 9, ["listShips"] = 9,
        ["listIconDevices"] = 3, ["listIconDisplayInfo"] = 3, ["listElementDetailSet"] = 3, ["listElementDetailCombo"] = 3, ["listCatalogDisplayDevices"] = 3,
        ["listDisplayDeviceGuns"] = 4, ["listDisplayDeviceWing"] = 4, ["listDisplayDeviceArmor"] = 4, ["listImgPipe"] = 4,
        ["listBtnDeviceGunCombine"] = 4, ["listBtnDeviceWingCombine"] = 4, ["listBtnDeviceArmorCombine"] = 4,
        ["listBtnSelect"] = 9, ["btnPassiveSkill"] = 3, ["listElementDesPassiveSkill"] = 3, ["imgIconShip"] = 1, ["listTxtLvlShip"] = 2,
        ["btnSkillSatellite"] = 5, ["listObjLight"] = 5, ["listObjLightShip1"] = 5, ["gShip"] = 9,
        ["listSprPipe"] = 2, ["sprGgIcon"] = 2, ["sprlightIcon"] = 2,
    };

    // A device element prefab (an element of the device screens' lists, cloned by them).
    static T ShipsDevice<T>(string name) where T : ElementDevice
    {
        // A detached prefab object, filled at depth 0 like a panel.
        var go = PrefabObject(name);
        return ShipsUi(go.AddComponent<T>());
    }

    // A panel's serialized fields as the scene holds them: the plain UI pieces (Widgets), the project's element
    // components as child objects with their own pieces, lists and arrays of them (ShipsCounts entries), blank art.
    static T ShipsUi<T>(T panel, int depth = 0) where T : Component
    {
        // Walks from the runtime type up through its base types and stops at the first of the
        // listed framework bases. Fields those bases declare, and fields above them, are never
        // filled.
        for (Type t = panel.GetType(); t != typeof(MonoBehaviour) && t != typeof(Sirenix.OdinInspector.SerializedMonoBehaviour) && t != typeof(UICanvas) && t != typeof(UIPopup); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Keeps values that are already set and readonly fields, and fills only the fields
                // Unity would serialize: public ones, or ones marked [SerializeField].
                if (f.GetValue(panel) != null || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                // et is the element type of an array or a List<T>. For any other field, including
                // other generic collections, it is null, and the field is handled as a single
                // value.
                Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (et != null)
                {
                    // A list whose elements can't be made stays null.
                    if (et != typeof(Sprite) && et != typeof(GameObject) && !ShipsMakes(et, depth)) continue;
                    // A field name that isn't in ShipsCounts gives n = 0, so the field gets an
                    // empty array or list, not null. For example, listObjStar gets five children,
                    // listObjStar0 to listObjStar4.
                    ShipsCounts.TryGetValue(f.Name, out int n);
                    var items = new ArrayList();
                    for (int i = 0; i < n; i++) items.Add(ShipsMake(panel, f.Name + i, et, depth));
                    // ArrayList.ToArray(et) builds an array of the element type, so the assignment
                    // matches the field's type.
                    if (ft.IsArray) f.SetValue(panel, items.ToArray(et));
                    else { var l = (IList)Activator.CreateInstance(ft); foreach (var o in items) l.Add(o); f.SetValue(panel, l); }
                }
                else if (ft == typeof(Sprite) || ft == typeof(GameObject) || ShipsMakes(ft, depth)) f.SetValue(panel, ShipsMake(panel, f.Name, ft, depth));
            }
        // Returns the same panel, so calls can be nested in an assignment.
        return panel;
    }

    // Components made for a field: UI pieces and the project's own elements (not the panels, which load on their own).
    static bool ShipsMakes(Type t, int depth) =>
        typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(MonoBehaviour) && !typeof(UICanvas).IsAssignableFrom(t)
        && (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") || depth < 3);

    /// <summary>
    /// Sprites load from UI/&lt;parent type&gt;/&lt;field name&gt;; for example, a field sprIcon on
    /// AircraftSelectPanel loads UI/AircraftSelectPanel/sprIcon. A GameObject is the named child
    /// object; any other component is added as a named child.
    /// </summary>
    static object ShipsMake(Component parent, string name, Type t, int depth)
    {
        if (t == typeof(Sprite)) return Resources.Load<Sprite>("UI/" + parent.GetType().Name + "/" + name);
        if (t == typeof(GameObject))
        {
            var go = Child<Transform>(parent, name).gameObject;
            // Matches the numbered names a list produces, such as listObjStar3.
            if (name.StartsWith("listObjStar")) go.AddComponent<Animator>(); // a star's animation
            return go;
        }
        var c = Child(parent, name, t);
        // Only the project's own components, those with no namespace or the SkyForce namespace,
        // are filled in turn, one level deeper. Unity's UI pieces are returned as they are.
        return t.Namespace == null || t.Namespace == "SkyForce" ? ShipsUi(c, depth + 1) : c;
    }

    /// <summary>
    /// Reads a field by name, public or not. A name that doesn't exist makes GetField return null,
    /// and the call fails; a wrong T fails the cast.
    /// </summary>
    static T ShipsGet<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    // A config asset's art (Sprite fields and Sprite lists/arrays of n entries) as blank placeholders.
    static T ShipsArt<T>(T asset, string path, int n) where T : ScriptableObject
    {
        // Reads only the public instance fields that T declares or inherits; other field types are
        // left as they were.
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // A single Sprite loads from path/fieldName. Arrays and lists get n blanks under that
            // path, for example UI/SE/<field> with five entries.
            if (f.FieldType == typeof(Sprite)) f.SetValue(asset, Resources.Load<Sprite>(path + "/" + f.Name));
            else if (f.FieldType == typeof(Sprite[])) f.SetValue(asset, Blanks<Sprite>(path + "/" + f.Name, n).ToArray());
            else if (f.FieldType == typeof(List<Sprite>)) f.SetValue(asset, Blanks<Sprite>(path + "/" + f.Name, n));
        }
        // Returns the asset, so it can be assigned in the same statement that creates it.
        return asset;
    }
}
