/*
 * Builds and serves object pools for a tower-defence level's towers, enemies, bombs, rockets,
 * bangs, trails, smoke and flash effects. Start creates one empty root per category, with one
 * child slot per type, and keeps the roots in static fields. Towers get one extra layer of slots,
 * one per level. Each paired create method first asks getObject for an inactive instance under the
 * right slot and re-arms it through its controller. If none is free, it loads the prefab from
 * Resources, calls init and then re-arms it. The createNew methods only load and init, so callers
 * can fill the pools ahead of time. Start must run before any other member is used, because all of
 * them read the static roots.
 */
using UnityEngine;
using UnityEngine.UI;

public class level_factory : MonoBehaviour
{
    /// <summary>
    /// Category roots set by createMainObject, and null until Start has run. Under each root, child
    /// i is the slot for type i, and that slot's children are the pooled instances. For towers, the
    /// instances sit one level deeper, under a per-level sub-slot.
    /// </summary>
    public static Transform towers;
    public static Transform bangs;
    public static Transform trails;
    public static Transform rockets;
    public static Transform bombs;
    public static Transform smoke;
    public static Transform tanks;
    public static Transform planes;
    public static Transform ships;
    public static Transform flashTransform;

    /// <summary>
    /// Shared scene references for other scripts: the Text on the first child of the scene object
    /// named "wave", and the road_controller on the object named "road".
    /// </summary>
    public static Text wave;
    public static road_controller road;
	
/// <summary>
/// Each count is the number of type slots in that category, and only towers get sub-slots. For
/// example, ("towers", 10, 6) yields towers_0 to towers_9, each holding towers_i_0 to towers_i_5 as
/// level slots.
/// </summary>
void Start ()
{
    createMainObject("towers", 10, 6);
    createMainObject("bangs", 12, 0);
    createMainObject("trails", 5, 0);
    createMainObject("rockets",3,0);
    createMainObject("bombs", 1, 0);
    createMainObject("smoke", 1, 0);
    createMainObject("tanks", 17, 0);
    createMainObject("planes", 10, 0);
    createMainObject("ships", 3, 0);
    createMainObject("flash", 1, 0);

    wave = GameObject.Find("wave").transform.GetChild(0).GetComponent<Text>();
    road = GameObject.Find("road").GetComponent<road_controller>();
}

/// <summary>
/// Names children name_i and grandchildren name_i_j, then stores the root in the static field
/// matching name; "flash" goes to flashTransform. A name outside the switch still builds the
/// hierarchy but leaves every field unchanged.
/// </summary>
void createMainObject(string name, int num,int subNum)
{
    Transform result = null;

    GameObject temp = new GameObject();
    temp.name = name;
    result = temp.transform;

    for (int i = 0; i < num; i++)
    {
        GameObject newTemp = new GameObject();
        newTemp.name = result.name + "_" + i;
        for (int j = 0; j < subNum; j++)
        {
            GameObject newSmallTemp = new GameObject();
            newSmallTemp.name = result.name + "_" + i + "_" + j;
            newSmallTemp.transform.parent = newTemp.transform;
        }
        newTemp.transform.parent = result;
    }

    switch (name)
    {
        case "towers":
            towers = result;
            break;
        case "bangs":
            bangs = result;
            break;
        case "trails":
            trails = result;
            break;
        case "rockets":
            rockets = result;
            break;
        case "bombs":
            bombs = result;
            break;
        case "smoke":
            smoke = result;
            break;
        case "tanks":
            tanks = result;
            break;
        case "planes":
            planes = result;
            break;
        case "ships":
            ships = result;
            break;
        case "flash":
            flashTransform = result;
            break;
    }
}

/// <summary>
/// Random-type bang. getObject draws a slot in [idChildMin, idChildMax), since Unity's integer
/// Random.Range excludes the maximum: min 1 and max 4 gives slot 1, 2 or 3. A free bang found there
/// is moved and resized by Refresh.
/// </summary>
public static Transform createBang(Vector3 pos, int idChildMin, int idChildMax, float size, bool isRelationTime)
{
    Transform bangObj = getObject(bangs, idChildMin, idChildMax);
    if (bangObj != null)
    {
        bangObj.GetComponent<BangController>().Refresh(pos, size, isRelationTime);
        return bangObj;
    }
    else
    {
        // This draw is separate from the one inside getObject, so the loaded prefab's index can
        // differ from the slot that had no free bang.
        int num = UnityEngine.Random.Range(idChildMin, idChildMax);
        GameObject newBang = (GameObject)Instantiate(Resources.Load("prefabs/bangs/bang_" + num));
        newBang.GetComponent<BangController>().Init(num);
        newBang.GetComponent<BangController>().Refresh(pos, size, isRelationTime);
        return newBang.transform;
    }
}

/// <summary>
/// Fixed-type bang: idChild picks the slot directly and is also the bang_N prefab index used when
/// the slot has no inactive instance.
/// </summary>
public static Transform createBang(Vector3 pos, int idChild, float size, bool isRelationTime)
{
    Transform bangObj = getObject(bangs, idChild);
    if (bangObj != null)
    {
        bangObj.GetComponent<BangController>().Refresh(pos, size, isRelationTime);
        return bangObj;
    }
    else
    {
        GameObject newBang = (GameObject)Instantiate(Resources.Load("prefabs/bangs/bang_" + idChild));
        newBang.GetComponent<BangController>().Init(idChild);
        newBang.GetComponent<BangController>().Refresh(pos, size, isRelationTime);
        return newBang.transform;
    }
}

/// <summary>
/// Loads and initialises a bang without Refresh; level_loader calls this repeatedly to fill the
/// bang pool before play.
/// </summary>
public static GameObject createNewBang(int type)
{
    GameObject newBang = (GameObject)Instantiate(Resources.Load("prefabs/bangs/bang_" + type));
    newBang.GetComponent<BangController>().Init(type);
    return newBang;
}

/// <summary>
/// The pool lookup goes towers, then slot type, then sub-slot level, then the first inactive
/// instance, so type must be below 10 and level below 6. Otherwise GetChild fails before any prefab
/// is loaded. The fallback prefab lives at prefabs/towers/tower_{type}/tower_{level}.
/// </summary>
public static Transform createTower(int type, int level, Quaternion rotation, Vector3 pos, float r, float damage, float vFire, float vBullet, int price)
{
    Transform gun = getObject(towers.GetChild(type), level);
    if (gun != null)
    {
        gun.GetComponent<tower_controller>().setParameters(rotation, pos, r, damage, vFire, vBullet, price);
        return gun;
    }
    else
    {
        GameObject gunPrefab = Instantiate(Resources.Load("prefabs/towers/tower_" + type + "/tower_" + level) as GameObject);
        gunPrefab.GetComponent<tower_controller>().init(type, level);
        gunPrefab.GetComponent<tower_controller>().setParameters(rotation, pos, r, damage, vFire, vBullet, price);

        return gunPrefab.transform;
    }
}

/// <summary>
/// Loads and initialises one tower of the given type and level without placing it, for pre-filling
/// the tower pool.
/// </summary>
public static GameObject createNewTower(int type, int level)
{
    GameObject gunPrefab = Instantiate(Resources.Load("prefabs/towers/tower_" + type + "/tower_" + level) as GameObject);
    gunPrefab.GetComponent<tower_controller>().init(type, level);

    return gunPrefab;
}

/// <summary>
/// The bombs root has a single slot, so only type 0 can be looked up in the pool.
/// </summary>
public static Transform createBomb(int type,Vector3 pos, float r, float damage, int price)
{
    Transform bomb = getObject(bombs, type);
    if (bomb != null)
    {
        bomb.GetComponent<bomb_controller>().setParameters(pos, r, damage, price);
        return bomb;
    }
    else
    {
        GameObject bomb_prefab = Instantiate(Resources.Load("prefabs/bombs/bomb_" + type) as GameObject);
        bomb_prefab.GetComponent<bomb_controller>().init(type);
        bomb_prefab.GetComponent<bomb_controller>().setParameters(pos, r, damage,price);
        return bomb_prefab.transform;
    }
}

/// <summary>
/// Loads and initialises one bomb of the given type without setting its parameters, for pre-filling
/// the bomb pool.
/// </summary>
public static GameObject createNewBomb(int type)
{
    GameObject bomb_prefab = Instantiate(Resources.Load("prefabs/bombs/bomb_" + type) as GameObject);
    bomb_prefab.GetComponent<bomb_controller>().init(type);
    return bomb_prefab;
}

/// <summary>
/// Rockets have three slots (types 0 to 2). Refresh receives the start position, angle, target,
/// damage and initial speed for both reused and new rockets.
/// </summary>
public static Transform createRocket(int type, Vector3 pos, float ang, Transform newTarget, float damage, float v0)
{
    Transform bullRock = getObject(rockets, type);
    if (bullRock != null)
    {
        bullRock.GetComponent<rocket_controller>().Refresh(pos, ang, newTarget, damage, v0);
        return bullRock;
    }
    else
    {
        GameObject newRock = (GameObject)Instantiate(Resources.Load("prefabs/rockets/rocket_" + type));
        newRock.GetComponent<rocket_controller>().Init(type);
        newRock.GetComponent<rocket_controller>().Refresh(pos, ang, newTarget, damage, v0);
        return newRock.transform;
    }
}

/// <summary>
/// Loads and initialises one rocket of the given type without firing it, for pre-filling the rocket
/// pool.
/// </summary>
public static GameObject createNewRocket(int type)
{
    GameObject newRock = (GameObject)Instantiate(Resources.Load("prefabs/rockets/rocket_" + type));
    newRock.GetComponent<rocket_controller>().Init(type);
    return newRock;
}

/// <summary>
/// Smoke has a single slot; refresh attaches the effect to newTarget.
/// </summary>
public static Transform createSmoke(int type, Transform newTarget)
{
    Transform smokeObj = getObject(smoke, type);
    if (smokeObj != null)
    {
        smokeObj.GetComponent<smoke_controller>().refresh(newTarget);
        return smokeObj;
    }
    else
    {
        GameObject newSmoke = (GameObject)Instantiate(Resources.Load("prefabs/smoke/smoke_" + type));
        newSmoke.GetComponent<smoke_controller>().init(type);
        newSmoke.GetComponent<smoke_controller>().refresh(newTarget);
        return newSmoke.transform;
    }
}

/// <summary>
/// Loads and initialises one smoke effect of the given type without attaching it, for pre-filling
/// the smoke pool.
/// </summary>
public static GameObject createNewSmoke(int type)
{
    GameObject newSmoke = (GameObject)Instantiate(Resources.Load("prefabs/smoke/smoke_" + type));
    newSmoke.GetComponent<smoke_controller>().init(type);
    return newSmoke;
}

/// <summary>
/// Flash also has a single slot. Every argument after type is passed straight to
/// flash_bullet.refresh, including the previous flash and chainNum, for reused and new objects
/// alike.
/// </summary>
public static Transform createFlash(int type, Transform from, Transform to, Transform tower, Transform flashPrev, float damage, float vFire, float maxDist, int chainNum)
{
    Transform flash = getObject(flashTransform, type);
    if (flash != null)
    {
        flash.GetComponent<flash_bullet>().refresh(from, to,tower , flashPrev, damage, vFire,maxDist,chainNum);
        return flash;
    }
    else
    {
        GameObject newFlash = (GameObject)Instantiate(Resources.Load("prefabs/flash/flash_" + type));
        newFlash.GetComponent<flash_bullet>().init(type);
        newFlash.GetComponent<flash_bullet>().refresh(from, to,tower , flashPrev, damage, vFire,maxDist,chainNum);
        return newFlash.transform;
    }
}

/// <summary>
/// Loads and initialises one flash of the given type without refreshing it, for pre-filling the
/// flash pool.
/// </summary>
public static GameObject createNewFlash(int type)
{
    GameObject newFlash = (GameObject)Instantiate(Resources.Load("prefabs/flash/flash_" + type));
    newFlash.GetComponent<flash_bullet>().init(type);
    return newFlash;
}

/// <summary>
/// Trails have five slots. refresh only sets position and angle.
/// </summary>
public static Transform createTrail(int type, Vector3 pos, float ang)
{
    Transform trail = getObject(trails, type);
    if (trail != null)
    {
        trail.GetComponent<trail_life>().refresh(pos, ang);
        return trail;
    }
    else
    {
        GameObject trailPrefab = (GameObject)Instantiate(Resources.Load("prefabs/trails/trail_" + type));
        trailPrefab.GetComponent<trail_life>().init(type);
        trailPrefab.GetComponent<trail_life>().refresh(pos, ang);
        return trailPrefab.transform;
    }
}

/// <summary>
/// Loads and initialises one trail of the given type without placing it, for pre-filling the trail
/// pool.
/// </summary>
public static GameObject createNewTrail(int type)
{
    GameObject trailPrefab = (GameObject)Instantiate(Resources.Load("prefabs/trails/trail_" + type));
    trailPrefab.GetComponent<trail_life>().init(type);
    return trailPrefab;
}

/// <summary>
/// type selects the category: 0 is tanks, 1 is planes, and any other value is ships. subType
/// indexes the slot within it; there are 17 tank, 10 plane and 3 ship slots. The controller's init
/// receives only subType.
/// </summary>
public static Transform createEnemy(int type, int subType, float lives, float speed, int price, int numRoad)
{
    Transform enemy;
    if (type == 0)
        enemy = getObject(tanks, subType);
    else if (type == 1)
        enemy = getObject(planes, subType);
    else
        enemy = getObject(ships, subType);

    if (enemy != null)
    {
        enemy.GetComponent<enemies_controller>().refresh(numRoad,lives, speed, price);
        return enemy;
    }
    else
    {
        // Same category mapping as the pool lookup: tank_, plane_ or ship_ prefab, chosen by type.
        GameObject enemyObject;
        if (type == 0)
            enemyObject = (GameObject)Instantiate(Resources.Load("prefabs/tanks/tank_" + subType));
        else if (type == 1)
            enemyObject = (GameObject)Instantiate(Resources.Load("prefabs/planes/plane_" + subType));
        else
            enemyObject = (GameObject)Instantiate(Resources.Load("prefabs/ships/ship_" + subType));
        enemyObject.GetComponent<enemies_controller>().init(subType);
        enemyObject.GetComponent<enemies_controller>().refresh(numRoad,lives,speed,price);
        return enemyObject.transform;
    }
}

/// <summary>
/// Same category mapping as createEnemy, but no refresh, so the enemy gets no road, lives, speed or
/// price; this only fills the pools.
/// </summary>
public static GameObject createNewEnemy(int type, int subType)
{
    GameObject enemyObject;
    if (type == 0)
        enemyObject = (GameObject)Instantiate(Resources.Load("prefabs/tanks/tank_" + subType));
    else if (type == 1)
        enemyObject = (GameObject)Instantiate(Resources.Load("prefabs/planes/plane_" + subType));
    else
        enemyObject = (GameObject)Instantiate(Resources.Load("prefabs/ships/ship_" + subType));
    enemyObject.GetComponent<enemies_controller>().init(subType);
    return enemyObject;
}

/// <summary>
/// Scans the children of slot idChild in sibling order and returns the first one whose own
/// activeSelf is false. It returns null when the slot is empty or every instance is active. An
/// out-of-range idChild makes GetChild fail.
/// </summary>
public static Transform getObject(Transform transform, int idChild)
{
    Transform child = transform.GetChild(idChild);
    for (int i = 0; i < child.childCount; i++)
    {
        Transform item = child.GetChild(i);
        if (!item.gameObject.activeSelf)
        {
            return item;
        }
    }
    
    return null;
}

/// <summary>
/// Same scan as the single-index version, but the slot is drawn at random from [idChildMin,
/// idChildMax).
/// </summary>
public static Transform getObject(Transform transform, int idChildMin, int idChildMax)
{
    int num = UnityEngine.Random.Range(idChildMin, idChildMax);
    Transform child = transform.GetChild(num);
    for (int i = 0; i < child.childCount; i++)
    {
        Transform item = child.GetChild(i);
        if (!item.gameObject.activeSelf)
        {
            return item;
        }
    }

    return null;
}
    
}
