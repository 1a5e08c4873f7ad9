/*
 * Wraps a purchase in a preloader. When the store answers, a non-null validation key sends the
 * purchase to InapsValidation and the caller gets its verdict, while a null key reports failure at
 * once. The preloader is hidden on both paths before onPurchaseComplete runs, and that callback
 * always receives the product id.
 */
using System;
using Assets.Scripts.UI.Windows;
using UnityEngine;

public static class MonetizationHelper
{
    public static void PurchaseItemWithPreloader(string package, Action<bool, string> onPurchaseComplete)
    {
        WindowManager.Instance.ShowWidget<PopupPreloader>();
            
		MonetizationManager.Instance.Purchase(package, 
                                              (productId, keyForValidate) => 
                                                 OnCompletePurchase(productId, keyForValidate, onPurchaseComplete));
    }

    private static void OnCompletePurchase(string productId, string keyForValidate, Action<bool, string> onPurchaseComplete)
    {
            if (keyForValidate != null)
            {
                InapsValidation.ValidatePurchase(
                    productId,
                    keyForValidate,
                    status =>
                        {
                            WindowManager.Instance.HideWidget<PopupPreloader>();
                            
                            if(!status)
                            {
                                // A failed validation is logged as an error but is still reported
                                // to the caller with false.
                                Debug.LogError("Invalid inap validation: ProductId = " + productId);
                            }
                            
                            onPurchaseComplete(status, productId);
                    }
                    );
            }
        else
            {
            WindowManager.Instance.HideWidget<PopupPreloader>();

            Debug.Log("Can't purchase item " + productId);
            onPurchaseComplete(false, productId);
        }
    }
}
