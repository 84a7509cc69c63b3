/*
 * Sells point packs through Unibiller. Start registers the ready and purchase-complete handlers,
 * initialises the library and reads the item list. Buy_Point stores the pack index in buy_number
 * and starts a purchase, and onPurchased then adds that pack's points to the GAIN_KILL_POINT value
 * in PlayerPrefs. Button_Back asks the main camera to move to another scene.
 */
using UnityEngine;

public class PointShop : MonoBehaviour
{
    
    /// <summary>
    /// Buy_Point indexes this array directly, so pack numbers must match the order of the items.
    /// </summary>
    private PurchasableItem[] items;

    /// <summary>
    /// Holds a boxed int. object.Equals matches it only against a boxed int of the same value, so a
    /// value of any other numeric type earns no points.
    /// </summary>
    public object buy_number;

    public PointShop()
    {
    }

    public virtual void Start()
    {
        Unibiller.onBillerReady += new System.Action<UnibillState>(this.onInitialised);
        Unibiller.onPurchaseComplete += new System.Action<PurchasableItem>(this.onPurchased);
        Unibiller.Initialise();
        items = Unibiller.AllPurchasableItems;
        Debug.Log("items: " + items.Length);
    }

    public virtual void Update()
    {
    }

    public virtual void onInitialised(UnibillState result)
    {
        Debug.Log("result: " + result);
    }

    public virtual void onPurchased(PurchasableItem item)
    {
        Debug.Log("onPurchased: " + item.Id);
        var save_point = 0;
        // The amount comes from buy_number, meaning the most recent Buy_Point call, not from the
        // item passed in. Indices 0 to 9 map to 5000 up to 5100000 points, and any other value
        // adds 0.
        if (object.Equals(buy_number, 0))
        {
            save_point = 5000;
        }
        else
        {
            if (object.Equals(buy_number, 1))
            {
                save_point = 12000;
            }
            else
            {
                if (object.Equals(buy_number, 2))
                {
                    save_point = 20000;
                }
                else
                {
                    if (object.Equals(buy_number, 3))
                    {
                        save_point = 30000;
                    }
                    else
                    {
                        if (object.Equals(buy_number, 4))
                        {
                            save_point = 50000;
                        }
                        else
                        {
                            if (object.Equals(buy_number, 5))
                            {
                                save_point = 600000;
                            }
                            else
                            {
                                if (object.Equals(buy_number, 6))
                                {
                                    save_point = 1300000;
                                }
                                else
                                {
                                    if (object.Equals(buy_number, 7))
                                    {
                                        save_point = 2100000;
                                    }
                                    else
                                    {
                                        if (object.Equals(buy_number, 8))
                                        {
                                            save_point = 3100000;
                                        }
                                        else
                                        {
                                            if (object.Equals(buy_number, 9))
                                            {
                                                save_point = 5100000;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Example: buy_number 1 with 3000 points already saved stores 15000. The sum is an int and
        // wraps past int.MaxValue.
        save_point += PlayerPrefs.GetInt("GAIN_KILL_POINT");
        Debug.Log("save_point: " + save_point);
        PlayerPrefs.SetInt("GAIN_KILL_POINT", save_point);
    }

    public virtual void Buy_Point(int _buy_number)
    {
        // buy_number is stored before indexing, so it changes even when the index is out of range
        // and the next line throws.
        this.buy_number = _buy_number;
        Unibiller.initiatePurchase(items[_buy_number]);
    }

    public virtual void Button_Back()
    {
        Camera.main.SendMessage("Move_Scene", "GroupFight_Scene_Main", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Main()
    {
    }
}
