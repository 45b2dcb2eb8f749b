/*
 * Base turret behaviour shared by every tower type. init places the tower under its type and level
 * group and sizes its outline; setParameters applies stats and position and activates it. Each
 * frame, Update either searches for the nearest enemy in range or turns toward and fires at the
 * one it holds, then counts down the shot cooldown. Subclasses change targeting and firing, while
 * this class supplies menu bar fractions, upgrade by replacement, selling, doubling bonuses and
 * saving per stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class tower_controller : MonoBehaviour {

    protected float rBoundTower;
    private float rotateSpeed = 240;
    /// <summary>
    /// maxSpeed and maxDamage are divisors that turn fire rate and damage into menu bar fractions.
    /// </summary>
    protected float maxSpeed = 10;
    protected float maxDamage = 160;

    /// <summary>
    /// Seconds until the next shot is allowed; timeShootUpdate counts it down each frame.
    /// </summary>
    protected float timeShoot;
    protected Transform targetTransform;

    protected int price;
    protected float r, damage, vFire, vBullet;
    /// <summary>
    /// Range squared, compared with squared distances so no square root is taken.
    /// </summary>
    protected float sqR;
    /// <summary>
    /// Base values that DeActivateBonus restores; they are captured after
    /// SetWarParametrsWithAbility runs, so any change made there counts as base.
    /// </summary>
    private float damage0, vFire0;

    protected Transform cashTransform;
    public bool isAirTypeTargetFind, isShipTypeTargetFind;

    protected int type;
    protected int level;

    static tower_menu towerMenu;
    private Transform bound;
    public Transform radius;
    public Sprite fullSprite;
    private bool isSetupRadius;
    public List<GameObject> effects;
    public Text nameTower;
    

    public virtual void setParameters(Quaternion rotation,Vector3 pos, float r, float damage, float vFire, float vBullet, int price) {
        this.r = r;
        this.damage = damage;
        this.vFire = vFire;
        this.vBullet = vBullet;
        this.price = price;
        sqR = r * r;

        SetWarParametrsWithAbility();

        vFire0 = this.vFire;
        damage0 = this.damage;

        if (level > 0) //стоимость апгрейда вдвое больше стоимости покупки
        {
            // deleteTower refunds half of this stored price: a level 1 listing of 100 is stored as
            // 200 and refunds 100, while level 0 keeps 100 and refunds 50.
            this.price *= 2;
        }

        cashTransform.position = new Vector3(pos.x, pos.y, 0);
        cashTransform.rotation = rotation;
        timeShoot = 0;
        // The range circle is scaled only on the first call, so a later call with a different r
        // leaves it at the old size.
        if (!isSetupRadius) {
            setupRadius();
        }

        DeActivateBonus(Bonuses.All);

        nameTower.GetComponent<Localization>().Init();
        gameObject.SetActive(true);
        radius.parent.GetComponent<Animator>().SetBool("show", false);
    }

    protected virtual void SetWarParametrsWithAbility()
    {
        
    }

    public virtual void init(int type, int level) {
        // cashTransform is cached here and used by setParameters, setupBound and every per-frame
        // method, so init must run first.
        cashTransform = this.transform;
        cashTransform.parent = level_factory.towers.GetChild(type).GetChild(level);
        timeShoot = 0;
        this.type = type;
        this.level = level;
        setupBound();
        // The menu is static and looked up by object name once for all towers.
        if (towerMenu == null) {
            towerMenu = GameObject.Find("Tower_menu").GetComponent<tower_menu>();
        }
    }

    protected virtual void Update() {
        if (targetTransform == null) {
            searchTarget();
        } else {
            attackTarget();          
        }
        timeShootUpdate();
    }

    protected virtual void timeShootUpdate () {
        if (timeShoot > 0) {
            timeShoot -= Time.deltaTime;
        }
    }

    protected virtual void searchTarget() {
        // Starting at sqR accepts only enemies strictly inside the range. Sharing one best
        // distance across all three lists yields the nearest enemy of any kind, and on a tie the
        // one found first is kept.
        float syncPath = sqR;        
        for (int i = tank_controller.currentTanks.Count - 1; i >= 0; i--) {
            Transform transformTank = tank_controller.currentTanks[i];
            // The axis check against r is a cheap square prefilter before the exact squared
            // distance.
            if (Mathf.Abs(transformTank.position.x - cashTransform.position.x) < r) {
                if (Mathf.Abs(transformTank.position.y - cashTransform.position.y) < r) {
                    float pathToSqr = (cashTransform.position - transformTank.position).sqrMagnitude;
                    if (pathToSqr < syncPath) {
                        syncPath = pathToSqr;
                        targetTransform = transformTank;
                    }
                }
            }
        }

        if (isShipTypeTargetFind) {
            for (int i = ship_controller.currentShips.Count - 1; i >= 0; i--) {
                Transform transformShip = ship_controller.currentShips[i];
                if (Mathf.Abs(transformShip.position.x - cashTransform.position.x) < r) {
                    if (Mathf.Abs(transformShip.position.y - cashTransform.position.y) < r) {
                        float pathToSqr = (cashTransform.position - transformShip.position).sqrMagnitude;
                        if (pathToSqr < syncPath) {
                            syncPath = pathToSqr;
                            targetTransform = transformShip;
                        }
                    }
                }
            }
        }

        if (isAirTypeTargetFind) {
            for (int i = plane_controller.currentPlanes.Count - 1; i >= 0; i--) {
                Transform transformPlane = plane_controller.currentPlanes[i];
                if (Mathf.Abs(transformPlane.position.x - cashTransform.position.x) < r) {
                    if (Mathf.Abs(transformPlane.position.y - cashTransform.position.y) < r) {
                        float pathToSqr = (cashTransform.position - transformPlane.position).sqrMagnitude;
                        if (pathToSqr < syncPath) {
                            syncPath = pathToSqr;
                            targetTransform = transformPlane;
                        }
                    }
                }
            }
        }
    }

    protected virtual void attackTarget() {
        // A target that left the range or was deactivated is dropped, and the next Update searches
        // again.
        if ((cashTransform.position - targetTransform.position).sqrMagnitude > sqR || !targetTransform.gameObject.activeSelf) {
            targetTransform = null;
        } else {
            float ang = Mathf.Atan2(targetTransform.position.y - cashTransform.position.y, targetTransform.position.x - cashTransform.position.x) * Mathf.Rad2Deg;
            // Atan2 gives -180 to 180; adding 360 matches the 0 to 360 range of eulerAngles.z, so
            // -90 becomes 270.
            if (ang < 0) ang += 360;
            // Turns until within 5 degrees, then snaps to the exact angle. Near the wrap, as with
            // 359 against 1, the plain difference stays large, so RotateTowards keeps turning the
            // short way.
            if (Mathf.Abs(cashTransform.eulerAngles.z - ang) > 5) {
                cashTransform.rotation = Quaternion.RotateTowards(cashTransform.rotation, Quaternion.Euler(0, 0, ang), rotateSpeed * Time.deltaTime);
            } else {
                cashTransform.rotation = Quaternion.Euler(0, 0, ang);
            }
            if (timeShoot <= 0) {
                if (Mathf.Abs(cashTransform.eulerAngles.z - ang) < 5) {
                    fire();
                }
            }
        }
    }

    /// <summary>
    /// Empty here, so a plain tower never shoots; subclasses supply the attack.
    /// </summary>
    protected virtual void fire() {
       
    }

    private void setupBound() {
        fullSprite = cashTransform.FindChild("sprite").GetComponent<SpriteRenderer>().sprite;
        bound = cashTransform.FindChild("bound");      
        // pivot.x / pixelsPerUnit is the distance from the left edge to the pivot in units, and
        // the radius takes the larger side: width 2 with the pivot at 0.5 gives 1.5, and 1.725
        // after the 1.15 factor.
        if (fullSprite.bounds.size.x > 2 * fullSprite.pivot.x / fullSprite.pixelsPerUnit) {
            rBoundTower = fullSprite.bounds.size.x - fullSprite.pivot.x / fullSprite.pixelsPerUnit;
        } else {
            rBoundTower = fullSprite.pivot.x / fullSprite.pixelsPerUnit;
        }
        rBoundTower *= 1.15f;
        // Makes the outline sprite's width equal the diameter 2 * rBoundTower, the same radius the
        // collider gets.
        float scaleBoundSprite = rBoundTower / bound.GetComponent<SpriteRenderer>().sprite.bounds.size.x * 2;
        GetComponent<CircleCollider2D>().radius = rBoundTower;
        bound.localScale = new Vector3(scaleBoundSprite, scaleBoundSprite, 1);
    }

    private void setupRadius() {
        radius = cashTransform.FindChild("radius").FindChild("radius");
        radius.gameObject.SetActive(true);
        Sprite spriteRadius = radius.GetComponent<SpriteRenderer>().sprite;        
        // Makes the circle sprite span 2r: range 3 on a sprite 2 units wide gives scale 3.
        float scaleRadiusSprite = r / spriteRadius.bounds.size.x * 2;
        radius.localScale = new Vector3(scaleRadiusSprite,scaleRadiusSprite,1);
        isSetupRadius = true;
    }

    public void visibleBound(bool visible) {
        bound.gameObject.SetActive(visible);
    }

    public float getBoundR() {
        return rBoundTower;
    }

    public float GetR() {
        return r;
    }

    public float GetSqR() {
        return sqR;
    }

    public int getPrice() {
        return price;
    }

    public float getLevelAmount() {
        // Level as a fraction of the last level: level 2 of 4 levels gives 2 / 3.
        return level / (level_loader.towerParametrs[type].Count - 1f);
    }

    public virtual float getDamageAmount()
    {
        return damage / maxDamage;
    }

    public virtual float getSpeedAmount()
    {
        return vFire / maxSpeed;
    }

    public float getLevelUpdateAmount() {
        if (level + 1 < level_loader.towerParametrs[type].Count)
            return (float)(level + 1) / (level_loader.towerParametrs[type].Count - 1);
        else
            return 0;
    }

    public virtual float getDamageUpdateAmount()
    {
        if (level + 1 < level_loader.towerParametrs[type].Count)
            return level_loader.towerParametrs[type][level + 1].damage / maxDamage;
        else
            return 0;
    }
  
    public float getSpeedUpdateAmount()
    {
        if (level + 1 < level_loader.towerParametrs[type].Count)
            return level_loader.towerParametrs[type][level + 1].vFire / maxSpeed;
        else
            return 0;
    }

    public int getUpdatePrice()
    {
        if (level_loader.towerParametrs[type].Count > level + 1)
        {
            return level_loader.towerParametrs[type][level + 1].price;
        }
        else
            return 0;
    }

    private void OnMouseDown()
    {
        // Taps are ignored while the game menu or the win menu is shown.
        if (!game_menu_interface.isGameMenuActive && !WinGameMenu.IsShow)
        {
            if (towerMenu != null)
            {
                towerMenu.setTower(cashTransform);
            }
        }
    }

    public void CallTowerMenuAfterUpdate()
    {
        // Called on the replacement tower after an upgrade so the menu reopens on it; only the
        // game menu check applies here.
        if (!game_menu_interface.isGameMenuActive)
        {
            if (towerMenu != null)
            {
                towerMenu.setTower(cashTransform);
            }
        }
    }

    public void updateLevel() {
        
        if (level + 1 < level_loader.towerParametrs[type].Count)
        {
            // The charge is the listed next-level price, while the new tower stores double that in
            // setParameters, so selling it later refunds the full listed price.
            if (interface_controller.money >= getUpdatePrice())
            {
                interface_controller.setMoney(interface_controller.money - getUpdatePrice());
                radius.parent.GetComponent<Animator>().SetBool("show", true);
                // The current tower is deactivated rather than destroyed, and a new object for the
                // next level takes over its rotation and position.
                this.gameObject.SetActive(false);
                tower_controller newTower = level_factory.createTower(type, level + 1, cashTransform.rotation, cashTransform.position,
                    level_loader.towerParametrs[type][level + 1].radius, level_loader.towerParametrs[type][level + 1].damage,
                    level_loader.towerParametrs[type][level + 1].vFire, level_loader.towerParametrs[type][level + 1].vBullet,
                    level_loader.towerParametrs[type][level + 1].price).GetComponent<tower_controller>();
                newTower.CallTowerMenuAfterUpdate();
            }
            else
            {
                // With too little money, or at the top level, the tower menu just closes.
                towerMenu.GetComponent<Animator>().SetBool("show", false);
            }
        }
        else
        {
            towerMenu.GetComponent<Animator>().SetBool("show", false);
        }
    }

    public void deleteTower() {        
        // Integer division, so a stored price of 75 refunds 37.
        interface_controller.setMoney(interface_controller.money + price / 2);        
        radius.parent.GetComponent<Animator>().SetBool("show", true);
        this.gameObject.SetActive(false);        
    }

    public enum Bonuses
    {
        Damage, Speed, All
    }

    /// <summary>
    /// Multiplies the current values, so applying the same bonus twice gives four times the base
    /// until DeActivateBonus; Bonuses.All is ignored here.
    /// </summary>
    public virtual void ActivateBonus(Bonuses bonus)
    {
        if (bonus == Bonuses.Speed)
        {
            this.vFire *= 2;
        }
        if (bonus == Bonuses.Damage)
        {
            this.damage *= 2;
        }
    }

    public void DeActivateBonus(Bonuses bonus)
    {
        if (bonus == Bonuses.Speed)
        {
            this.vFire = this.vFire0;
        }
        if (bonus == Bonuses.Damage)
        {
            this.damage = this.damage0;
        }
        if (bonus == Bonuses.All)
        {
            this.vFire = this.vFire0;
            this.damage = this.damage0;
        }
    }

    public void SaveInStage(int idTower)
    {
        // Each value is keyed by level, stage and tower id, so the same id in another stage is
        // stored separately.
        PrefManager.SetPref(PrefManager.TowerTypeAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, idTower, this.type);
        PrefManager.SetPref(PrefManager.TowerLevelAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, idTower, this.level);
        PrefManager.SetPref(PrefManager.TowerXAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, idTower, this.cashTransform.position.x);
        PrefManager.SetPref(PrefManager.TowerYAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, idTower, this.cashTransform.position.y);
        PrefManager.SetPref(PrefManager.TowerAngAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, idTower, this.cashTransform.eulerAngles.z);
    }
}
