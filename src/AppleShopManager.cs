/*
 * Holds an empty shop singleton: Awake calls OnEnableListener, and every method body here,
 * including PurchaseItem and RestorePurchase, does nothing.
 */
using UnityEngine;

public class AppleShopManager : Singleton<AppleShopManager> 
{
	private bool _debug = true;
	
	void Awake()
	{
		OnEnableListener();
	}
	
	void Start () 
	{
	}
	
	void Update()
	{
	}
	
	public void Initialize()
	{
	}
	
	public void RestorePurchase()
	{
	}
	
	public void PurchaseItem()
	{	
	}
	
	private void OnEnableListener()
	{
	}
	
    void OnDisable()
    {
    }
}
