/*
 * Handles Google Play in-app purchases through Prime31's GoogleIAB. Start subscribes to the
 * billing events and calls init with product_key. When billing is supported, iab_ready queries
 * inventory for iab_id, and each owned product that comes back is recorded in paid_iab and
 * consumed. A successful purchase maps the product id to its index for mainbar.finish_iab, records
 * one-time packs in PlayerPrefs and refreshes their buttons. OnDestroy removes the same handlers
 * that Start added.
 */
using System;
using System.Collections;
using Prime31;
using UnityEngine;

[Serializable]
public partial class iab_con : MonoBehaviour
{
	public GameObject iab_button;
	
	public string[] iab_id;
	
	public string product_key;
	
	public mainbar mainbar;
	
	public UnityScript.Lang.Array paid_iab;
	
	public GameObject button_one_2499;
	
	public GameObject button_one_9999;
	
	public GameObject button_one_19999;
	
	public bool iapisready;
	
	public iab_con()
	{
	}
	
	public virtual void Start()
	{
		// The button is shown at once; can_not_pay hides it again if billing turns out to be
		// unsupported.
		iab_button.SetActive(true);
		iapisready = false;
		GoogleIAB.BillingSupportedEvent += iab_ready;
		GoogleIAB.BillingNotSupportedEvent += can_not_pay;
		GoogleIAB.QueryInventorySucceededEvent += iab_paid_list_com;
		GoogleIAB.QueryInventoryFailedEvent += iab_paid_list_failed;
		GoogleIAB.PurchaseSucceededEvent += iab_com;
		GoogleIAB.init(product_key);
		refresh_iab_button();
		paid_iab = new UnityScript.Lang.Array();
	}
	
	public virtual void OnDestroy()
	{
		GoogleIAB.BillingSupportedEvent -= iab_ready;
		GoogleIAB.BillingNotSupportedEvent -= can_not_pay;
		GoogleIAB.QueryInventorySucceededEvent -= iab_paid_list_com;
		GoogleIAB.QueryInventoryFailedEvent -= iab_paid_list_failed;
		GoogleIAB.PurchaseSucceededEvent -= iab_com;
	}
	
	public virtual void ui_do_iap(int id)
	{
		// id is an index into iab_id; an index outside the array throws before any purchase
		// starts.
		iab_buy(iab_id[id]);
		print("buy:" + iab_id[id]);
	}
	
	public virtual void iab_buy(string id)
	{
		GoogleIAB.purchaseProduct(id);
	}
	
	public virtual void iab_ready(int isready)
	{
		GoogleIAB.queryInventory(iab_id);
		iab_button.SetActive(true);
		iapisready = true;
	}
	
	public virtual void iab_paid_list_com(ArrayList list)
	{
		// Each owned product is consumed as soon as it is listed, which lets a consumable pack be
		// bought again.
		foreach (object current in list)
		{
			paid_iab.Add(current.ToString());
			GoogleIAB.consumeProduct(current.ToString());
		}
	}
	
	public virtual void iab_paid_list_failed()
	{
	}
	
	public virtual void can_not_pay()
	{
		iab_button.SetActive(false);
	}
	
	public virtual void iab_com(string id)
	{
		// Index i of iab_id maps to finish_iab(i) for 0 through 8; an id that matches none of them
		// still sets "didiap" and refreshes the buttons.
		if (id == iab_id[0])
		{
			mainbar.finish_iab(0);
		}
		else if (id == iab_id[1])
		{
			mainbar.finish_iab(1);
		}
		else if (id == iab_id[2])
		{
			mainbar.finish_iab(2);
		}
		else if (id == iab_id[3])
		{
			mainbar.finish_iab(3);
		}
		else if (id == iab_id[4])
		{
			mainbar.finish_iab(4);
		}
		else if (id == iab_id[5])
		{
			mainbar.finish_iab(5);
		}
		else if (id == iab_id[6])
		{
			mainbar.finish_iab(6);
			// Indices 6 to 8 are one-time packs, and their PlayerPrefs flags hide the matching
			// buttons in refresh_iab_button.
			PlayerPrefs.SetInt("one_2499", 1);
		}
		else if (id == iab_id[7])
		{
			mainbar.finish_iab(7);
			PlayerPrefs.SetInt("one_9999", 1);
		}
		else if (id == iab_id[8])
		{
			mainbar.finish_iab(8);
			PlayerPrefs.SetInt("one_19999", 1);
		}
		// ingame reads "didiap"; a value of 1 turns its ads off.
		PlayerPrefs.SetInt("didiap", 1);
		refresh_iab_button();
	}
	
	public virtual void refresh_iab_button()
	{
		if (PlayerPrefs.GetInt("one_2499") == 1)
		{
			button_one_2499.SetActive(false);
		}
		else
		{
			button_one_2499.SetActive(true);
		}
		if (PlayerPrefs.GetInt("one_9999") == 1)
		{
			button_one_9999.SetActive(false);
		}
		else
		{
			button_one_9999.SetActive(true);
		}
		// The 19999 button shows only when both other packs are bought and it is not; for example,
		// with 2499 bought and 9999 not bought, it stays hidden.
		if (PlayerPrefs.GetInt("one_19999") == 1)
		{
			button_one_19999.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("one_2499") == 1 && PlayerPrefs.GetInt("one_9999") == 1)
		{
			button_one_19999.SetActive(true);
		}
		else
		{
			button_one_19999.SetActive(false);
		}
	}
	
	public virtual void Main()
	{
	}
	
	public void DebugIab()
	{
		// Reads indices 0 to 8, so iab_id needs at least nine entries or this throws.
		Debug.Log("+++ 0:" + iab_id[0]);
		Debug.Log("+++ 1:" + iab_id[1]);
		Debug.Log("+++ 2:" + iab_id[2]);
		Debug.Log("+++ 3:" + iab_id[3]);
		Debug.Log("+++ 4:" + iab_id[4]);
		Debug.Log("+++ 5:" + iab_id[5]);
		Debug.Log("+++ 6:" + iab_id[6]);
		Debug.Log("+++ 7:" + iab_id[7]);
		Debug.Log("+++ 8:" + iab_id[8]);
	}
}
