/*
 * Pop-up menu for a selected tower. setTower shows it, hides the previous tower's range indicator
 * and shows the new one. It also fills the price texts and fill bars from tower_controller
 * getters. Upgrade and delete act only while the menu is shown and the win screen is not. A click
 * that misses the menu's collider, or the mouse leaving it, closes the menu and hides the range
 * indicator.
 */
using UnityEngine;
using UnityEngine.UI;

public class tower_menu : MonoBehaviour {
    public Transform tower;
    public Camera cam;
    public Text updatePrice, deletePrice, towerName;
    public Image level, damage, speed, levelUpdate, damageUpdate, speedUpdate;
    private bool firstTouch = true;
    public void setTower(Transform tower)
    {
        GetComponent<Animator>().SetBool("show", true);
        if (this.tower!=null)
        {
            this.tower.GetComponent<tower_controller>().radius.parent.GetComponent<Animator>().SetBool("show", false);
        }
        this.tower = tower;
        tower.GetComponent<tower_controller>().radius.parent.GetComponent<Animator>().SetBool("show", true);
        // Update skips the next frame, so the click that selected the tower does not close the
        // menu at once.
        firstTouch = true;
        //из региона обновление
        updatePrice.text = tower.GetComponent<tower_controller>().getUpdatePrice().ToString();
        // An upgrade price of zero is treated as the top level and shown as MAX.
        if (updatePrice.text==0.ToString())
        {
            updatePrice.text = "MAX";
        }
        // The removal price shown is half the tower price, e.g. 150 shows 75.
        deletePrice.text = (tower.GetComponent<tower_controller>().getPrice() / 2).ToString();
        level.fillAmount = tower.GetComponent<tower_controller>().getLevelAmount();
        damage.fillAmount = tower.GetComponent<tower_controller>().getDamageAmount();
        speed.fillAmount = tower.GetComponent<tower_controller>().getSpeedAmount();
        levelUpdate.fillAmount = tower.GetComponent<tower_controller>().getLevelUpdateAmount();
        damageUpdate.fillAmount = tower.GetComponent<tower_controller>().getDamageUpdateAmount();
        speedUpdate.fillAmount = tower.GetComponent<tower_controller>().getSpeedUpdateAmount();
        towerName.text = tower.GetComponent<tower_controller>().nameTower.text;
        towerName.font = tower.GetComponent<tower_controller>().nameTower.font;
    }

    public void updateTower()
    {
        if (!WinGameMenu.IsShow)
        {
            if (GetComponent<Animator>().GetBool("show"))
            {
                tower.GetComponent<tower_controller>().updateLevel();
            }
        }

    }
    public void deleteTower()
    {
        if (!WinGameMenu.IsShow)
        {
            if (GetComponent<Animator>().GetBool("show"))
            {
                GetComponent<Animator>().SetBool("show", false);
                tower.GetComponent<tower_controller>().deleteTower();
            }
        }

    }

    void Update()
    {
        if (firstTouch)
        {
            firstTouch = false;
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A raycast with zero direction returns the collider under the click point; any
                // other collider, or none, closes the menu.
                Collider2D coll = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider;
                if (coll != gameObject.GetComponent<Collider2D>())
                {
                    CloseMenu();
                }
            }
        }
    }

    void OnMouseExit()
    {
        CloseMenu();
    }

    private void CloseMenu()
    {
        if (tower != null)
        {
            tower.GetComponent<tower_controller>().radius.parent.GetComponent<Animator>().SetBool("show", false);
        }
        GetComponent<Animator>().SetBool("show", false);
    }
}
