/*
 * Holds a ship_con reference; Start and Update do nothing.
 */
using UnityEngine;
[System.Serializable]
	
public class netsyc_con : MonoBehaviour
{
    public ship_con ship_con;
	
    public void Start (){
    }
    
    public void Update (){
    }

    public void Main(){}
}
