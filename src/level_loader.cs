/*
 * Sets up a level when its scene starts. Tower and bomb stats are read from one XML asset and
 * scaled by stored player bonuses. The level's own XML then sets starting life and money, the
 * weapon buttons and the enemy spawn lines. From those spawn lines it works out, per enemy type,
 * the most instances any single wave needs. The pools built by level_factory are then pre-filled
 * from those counts and from fixed counts for effects. Finally, towers saved after the previous
 * stage are placed again. The steps in Start depend on each other in order: counters need the pool
 * roots, loadXML needs the tower stats, and pre-filling needs the counts loadXML produced.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine.UI;

public class level_loader : MonoBehaviour {

    Transform canvas;

    /// <summary>
    /// Per-type counts indexed like level_factory's slots, giving how many instances
    /// createBasePrefabs pre-creates. Counts are floats, compared against integer loop counters.
    /// </summary>
    public static List<float> needBangs, needSmoke, needFlash, needRockets, needTrails, needTanks, needPlanes, needShips;
    /// <summary>
    /// Enemy spawn lines in XML order; a line with last set closes a wave.
    /// </summary>
    public static List<enemies_line> enemyLines; 

    /// <summary>
    /// Largest number of enemies summed over any one wave, computed in loadXML.
    /// </summary>
    int maxNumEnemies = 0;

    /// <summary>
    /// towerParametrs is indexed [type][level] and holds only the levels that passed the bonus
    /// check. bombParametrs is in XML order, so its index is the entry's position rather than its
    /// type attribute.
    /// </summary>
    public static List<List<gun_parametrs>> towerParametrs;
    public static List<gun_parametrs> bombParametrs;

	// Use this for initialization
	void Start () {
        // initBaseCounter must come first, because it reads the childCount of level_factory's
        // roots. loadGunsInfo must precede loadXML and LoadProgressStage, which index
        // towerParametrs. loadXML fills the need counts that createBasePrefabs consumes.
        canvas = GameObject.Find("Canvas").transform;

        initBaseCounter();
        loadGunsInfo();
        RoadUnRepeaterToDefault();
        loadXML();
        createBasePrefabs();

        tank_controller.ClearCurrentTanks();
        plane_controller.ClearCurrentPlanes();
        ship_controller.ClearCurrentShips();

        LoadProgressStage();
	}

    /// <summary>
    /// Re-places towers saved after stage idStage - 1 of the current level. When no count is stored
    /// for that key, nothing is placed.
    /// </summary>
    void LoadProgressStage()
    {
        if (PrefManager.HasPref(PrefManager.TowerNumAfterStage, PreLoadSceneController.idLevel,PreLoadSceneController.idStage - 1))
        {
            for (int i = 0; i < PrefManager.GetIntPref(PrefManager.TowerNumAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage - 1); i++)
            {
                int type = PrefManager.GetIntPref(PrefManager.TowerTypeAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage - 1, i);
                int level = PrefManager.GetIntPref(PrefManager.TowerLevelAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage - 1, i);
                float X = PrefManager.GetFloatPref(PrefManager.TowerXAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage - 1, i);
                float Y = PrefManager.GetFloatPref(PrefManager.TowerYAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage - 1, i);
                float ang = PrefManager.GetFloatPref(PrefManager.TowerAngAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage - 1, i);

                // Stats come from towerParametrs[type][level], so each saved type and level must
                // have been loaded by loadGunsInfo.
                level_factory.createTower(type, level, Quaternion.Euler(0, 0, ang), new Vector3(X, Y, 0), towerParametrs[type][level].radius, towerParametrs[type][level].damage,
                        towerParametrs[type][level].vFire, towerParametrs[type][level].vBullet, towerParametrs[type][level].price);
            }
        }
    }

	/// <summary>
	/// Gives each need list one zero entry per slot of the matching level_factory root, so later
	/// indexing by type is in range.
	/// </summary>
	void initBaseCounter () {
        needBangs = new List<float>();
        needSmoke = new List<float>();
        needFlash = new List<float>();
        needRockets = new List<float>();
        needTrails = new List<float>();
        needPlanes = new List<float>();
        needTanks = new List<float>();
        needShips = new List<float>();

        for (int i = 0; i < level_factory.bangs.childCount; i++)
            needBangs.Add(0);

        for (int i = 0; i < level_factory.smoke.childCount; i++)
            needSmoke.Add(0);

        for (int i = 0; i < level_factory.flashTransform.childCount; i++)
            needFlash.Add(0);

        for (int i = 0; i < level_factory.rockets.childCount; i++)
            needRockets.Add(0);

        for (int i = 0; i < level_factory.trails.childCount; i++)
            needTrails.Add(0);

        for (int i = 0; i < level_factory.tanks.childCount; i++)
            needTanks.Add(0);

        for (int i = 0; i < level_factory.planes.childCount; i++)
            needPlanes.Add(0);

        for (int i = 0; i < level_factory.ships.childCount; i++)
            needShips.Add(0);


    }

    /// <summary>
    /// Replaces each enemy class's prevRoad with a new empty list.
    /// </summary>
    void RoadUnRepeaterToDefault()
    {
        tank_controller.prevRoad = new List<int>();
        plane_controller.prevRoad = new List<int>();
        ship_controller.prevRoad = new List<int>();
    }


    /// <summary>
    /// Enemy and smoke counts come from the need lists. Rockets and flashes get 50 per type, bangs
    /// 30 for type 0 and 20 for each other type, and trails 600 per type. With 5 trail slots, that
    /// is 3000 trails.
    /// </summary>
    void createBasePrefabs()
    {
        for (int i = 0; i < level_factory.tanks.childCount; i++)
        {
            for (int j = 0; j < needTanks[i]; j++)
                level_factory.createNewEnemy(0, i);
        }

        for (int i = 0; i < level_factory.planes.childCount; i++)
        {
            for (int j = 0; j < needPlanes[i]; j++)
                level_factory.createNewEnemy(1, i);
        }

        for (int i = 0; i < level_factory.ships.childCount; i++)
        {
            for (int j = 0; j < needShips[i]; j++)
                level_factory.createNewEnemy(2, i);
        }

        for (int i = 0; i < level_factory.rockets.childCount; i++)
        {
            for (int j = 0; j < 50; j++)
                level_factory.createNewRocket(i);
        }

        for (int i = 0; i < level_factory.bangs.childCount; i++)
        {
            if (i == 0)
            {
                for (int j = 0; j < 30; j++)
                    level_factory.createNewBang(i);
            }
            else
            {
                for (int j = 0; j < 20; j++)
                    level_factory.createNewBang(i);
            }
        }

        for (int i = 0; i < level_factory.smoke.childCount; i++)
        {
            for (int j = 0; j < needSmoke[i]; j++)
                level_factory.createNewSmoke(i);
        }

        for (int i = 0; i < level_factory.flashTransform.childCount; i++)
        {
            for (int j = 0; j < 50; j++)
                level_factory.createNewFlash(i);
        }

        for (int i = 0; i < level_factory.trails.childCount; i++)
        {
            for (int j = 0; j < 600; j++)
                level_factory.createNewTrail(i);
        }
    }

    void loadGunsInfo()
    {
        // Reads towers_info from Resources. A tower entry is kept for levels 0 to 2, and for level
        // 3 or higher only when the TowerBonus pref for (type, level - 3) equals 1.
        TextAsset xmlText = (TextAsset)Resources.Load("towers_info/towers_info", typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlText.text);
        
        towerParametrs = new List<List<gun_parametrs>>();

        XmlNodeList gun_list = xmlDoc.SelectNodes("info/tower");
        foreach (XmlElement node in gun_list)
        {
            gun_parametrs temp_gun_parameters = new gun_parametrs();

            int type = int.Parse(node.GetAttribute("type"));
            int level = int.Parse(node.GetAttribute("level"));

            bool show = false;
            if (level < 3)
                show = true;
            else
            {
                if (PrefManager.GetIntPref(PrefManager.TowerBonus, type, level-3) == 1)
                    show = true;
            }

            if (show)
            {
                float r = float.Parse(node.GetAttribute("radius"), CultureInfo.InvariantCulture);
                // Damage is scaled by 1 + (PlayerBonus slot 0 + RewardBonusDmg) / 100. For
                // example, bonuses of 10 and 5 turn damage 20 into 20 × 1.15 = 23.
                float damage = float.Parse(node.GetAttribute("damage"), CultureInfo.InvariantCulture) * (1f + ((PrefManager.GetIntPref(PrefManager.PlayerBonus,0) + PrefManager.GetIntPref(PrefManager.RewardBonusDmg))/ 100f));
                float vFire = float.Parse(node.GetAttribute("vFire"), CultureInfo.InvariantCulture);
                float vBullet = float.Parse(node.GetAttribute("vBullet"), CultureInfo.InvariantCulture);
                int price = int.Parse(node.GetAttribute("price"));
                // Fire rate gets PlayerBonus slot 1 as a percentage, except for tower types 2 and
                // 4.
                if (type != 2 && type != 4)
                {
                    vFire *= 1f + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1) / 100f;
                }

                temp_gun_parameters.set(type, level, r, damage, vFire, vBullet, price);
                // The lists only grow when type or level equals the current Count. Kept entries
                // must therefore arrive with types ascending from 0 and each type's levels
                // ascending without gaps, or the indexing on the next lines goes out of range.
                if (type == towerParametrs.Count)
                    towerParametrs.Add(new List<gun_parametrs>());
                if (level == towerParametrs[type].Count)
                    towerParametrs[type].Add(new gun_parametrs());

                towerParametrs[type][level] = temp_gun_parameters;
            }
        }

        bombParametrs = new List<gun_parametrs>();
        // Bomb entries take a four-value set overload holding type, radius, damage and price.
        XmlNodeList bomb_list = xmlDoc.SelectNodes("info/bomb");
        foreach (XmlElement node in bomb_list)
        {
            gun_parametrs temp_gun_parameters = new gun_parametrs();

            int type = int.Parse(node.GetAttribute("type"));
            float r = float.Parse(node.GetAttribute("radius"), CultureInfo.InvariantCulture);
            float damage = float.Parse(node.GetAttribute("damage"), CultureInfo.InvariantCulture);
            int price = int.Parse(node.GetAttribute("price"));

            temp_gun_parameters.set(type, r, damage, price);

            bombParametrs.Add(temp_gun_parameters);
        }
    }

    void loadXML()
    {
        // The level asset is level_{idLevel}_{idStage}. If several start nodes exist, the last one
        // sets life and money.
        TextAsset xmlText = (TextAsset)Resources.Load("level_info/level_" + PreLoadSceneController.idLevel + "_" + PreLoadSceneController.idStage, typeof(TextAsset));

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlText.text);

        XmlNodeList start_list = xmlDoc.SelectNodes("level/start");
        foreach (XmlElement node in start_list)
        {
            interface_controller.life = int.Parse(node.GetAttribute("life"));
            interface_controller.setLife();

            interface_controller.totalMoney = int.Parse(node.GetAttribute("money"));
            interface_controller.setMoney(interface_controller.totalMoney);
        }

        XmlNodeList gun_button_list = xmlDoc.SelectNodes("level/towerBtn");
        foreach (XmlElement node in gun_button_list)
        {
            int type = int.Parse(node.GetAttribute("type"));
            // Button index equals the tower type; init(0, type) marks it as a tower button.
            GameObject.Find("Interface Camera").transform.FindChild("Canvas").FindChild("Panel_down").FindChild("Gun_buttons").GetChild(type).
                GetComponent<button_gun_script>().init(0, type);



            // Pre-creates 7 copies of every loaded level of this tower type.
            for (int i=0;i<7;i++)
            {
                for(int j = 0;j<towerParametrs[type].Count;j++)
                {
                    level_factory.createNewTower(type, j);
                }
            }
        }

        XmlNodeList bomb_button_list = xmlDoc.SelectNodes("level/bombBtn");
        foreach (XmlElement node in bomb_button_list)
        {
            int type = int.Parse(node.GetAttribute("type"));
            // Every bomb button uses child 8 of Gun_buttons with init(1, type), and each gets 3
            // pre-created bombs.
            GameObject.Find("Interface Camera").transform.FindChild("Canvas").FindChild("Panel_down").FindChild("Gun_buttons").GetChild(8).GetComponent<button_gun_script>().init(1,type);

            for (int i = 0; i < 3; i++)
                level_factory.createNewBomb(type);
            
        }

        // Without a percentDif node, all three factors stay 0, so every lives value below is
        // multiplied by 0.
        float maxDifHP = 0, percentDif = 0, unrealLevelNorm=0;
        XmlNodeList difList = xmlDoc.SelectNodes("level/percentDif");
        foreach (XmlElement node in difList)
        {
            maxDifHP = float.Parse(node.GetAttribute("max"), CultureInfo.InvariantCulture);
            percentDif = float.Parse(node.GetAttribute("percent"), CultureInfo.InvariantCulture);
            unrealLevelNorm = float.Parse(node.GetAttribute("unreal"), CultureInfo.InvariantCulture);
        }

        enemyLines = new List<enemies_line>();
        interface_controller.maxWave = 0;
        XmlNodeList enemy_list = xmlDoc.SelectNodes("level/enemy");
        foreach (XmlElement node in enemy_list)
        {
            enemies_line temp_enemy_line = new enemies_line();

            int type = int.Parse(node.GetAttribute("type"));
            int subType = int.Parse(node.GetAttribute("subType"));
            int road = int.Parse(node.GetAttribute("road"));
            float lives = float.Parse(node.GetAttribute("lives"), CultureInfo.InvariantCulture);
            float speed = float.Parse(node.GetAttribute("speed"), CultureInfo.InvariantCulture);
            int price = int.Parse(node.GetAttribute("price"));
            float timeStart = float.Parse(node.GetAttribute("timeStart"), CultureInfo.InvariantCulture);
            float timeDelta = float.Parse(node.GetAttribute("timeDelta"), CultureInfo.InvariantCulture);
            int num = int.Parse(node.GetAttribute("num"));
            bool waitPrevious = bool.Parse(node.GetAttribute("waitPrevious"));
            bool last = bool.Parse(node.GetAttribute("last"));

            if (last)
                interface_controller.maxWave++;

            // Lives multiplier is max - percent × DIFFICULT. For example, max 1.2, percent 0.1 and
            // DIFFICULT 2 give ×1.0. DIFFICULT -1 uses the unreal factor instead.
            if (GameParametrs.DIFFICULT != -1)
                lives *= (maxDifHP - percentDif * GameParametrs.DIFFICULT);
            else
                lives *= unrealLevelNorm;

            temp_enemy_line.set(type, subType, road, lives, speed, price, timeStart, timeDelta, num, waitPrevious, last);

            enemyLines.Add(temp_enemy_line);

            // Money is raised by price × num for each line, after setMoney has already shown the
            // starting amount.
            interface_controller.totalMoney += price * num;
        }

        // Sums each enemy slot's instances within a wave and keeps the per-slot maximum across
        // waves in the need lists. For example, tank subType 2 lines of 5 and 3 in one wave give
        // 8; a later wave with 6 leaves 8.
        int num_enemies = 0;

        List<float> currenTanks = new List<float>();
        for (int i = 0; i < level_factory.tanks.childCount; i++)
            currenTanks.Add(0);

        List<float> currenPlanes = new List<float>();
        for (int i = 0; i < level_factory.planes.childCount; i++)
            currenPlanes.Add(0);

        List<float> currenShips = new List<float>();
        for (int i = 0; i < level_factory.ships.childCount; i++)
            currenShips.Add(0);

        for (int i = 0; i < enemyLines.Count; i++)
        {
            num_enemies += enemyLines[i].num;

            if (enemyLines[i].type == 0)
            {
                currenTanks[enemyLines[i].subType] += enemyLines[i].num;

                if (currenTanks[enemyLines[i].subType] > needTanks[enemyLines[i].subType])
                    needTanks[enemyLines[i].subType] = currenTanks[enemyLines[i].subType];
            }
            if (enemyLines[i].type == 1)
            {
                currenPlanes[enemyLines[i].subType] += enemyLines[i].num;

                if (currenPlanes[enemyLines[i].subType] > needPlanes[enemyLines[i].subType])
                    needPlanes[enemyLines[i].subType] = currenPlanes[enemyLines[i].subType];
            }
            if (enemyLines[i].type == 2)
            {
                currenShips[enemyLines[i].subType] += enemyLines[i].num;

                if (currenShips[enemyLines[i].subType] > needShips[enemyLines[i].subType])
                    needShips[enemyLines[i].subType] = currenShips[enemyLines[i].subType];
            }

            // A last line closes the wave. Its total updates maxNumEnemies, and all running
            // counters reset. Lines after the final last line still raise the need lists.
            if(enemyLines[i].last)
            {
                if (num_enemies > maxNumEnemies)
                    maxNumEnemies = num_enemies;

                num_enemies = 0;

                for (int j = 0; j < currenTanks.Count; j++)
                    currenTanks[j] = 0;
                for (int j = 0; j < currenPlanes.Count; j++)
                    currenPlanes[j] = 0;
                for (int j = 0; j < currenShips.Count; j++)
                    currenShips[j] = 0;
            }
        }
    }
}
