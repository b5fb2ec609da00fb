/*
 * Abstract in-app purchase front end whose static members drive a platform-specific subclass.
 * Instance lazily creates an IAPControllerStub, and its construction requests product data once
 * configs are available, passing the received list to IAPModel. MakePurchase shows a waiting popup
 * and calls the subclass's PurchaseConsumable. WaitForRequest is the shared coroutine that parses
 * a server verification reply, shows the result and clears isIAPActive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Astrolords.Datatypes;
using UnityEngine;

    /// <summary>
    /// defines a wrapper around the IAP plug-in and all of the changes required to set purchases up for both Android and iOS devices.
    /// </summary>
    public abstract class IAPController
    {
        #region Singleton Stuff



        private static IAPController _instance;

        /// <summary>
        /// True from MakePurchase until WaitForRequest finishes, whichever way the reply turns out.
        /// </summary>
        public bool isIAPActive = false;

        public static IAPController Instance
        {
            get
            {
                InitIfNeeded();

                return _instance;
            }
        }

        static public void InitIfNeeded()
        {
            if (_instance == null)
            {
               
                if (_instance == null)
                {
                    // Only the stub is created here, and only when nothing is set yet.
                    _instance = new IAPControllerStub();
                }
            }
        }
        #endregion


        // Use this for initialization
        public IAPController()
        {
            if (AstroLords.Configs.ConfigController.Instance.IsDownloadedAllConfigs)
            {
                // Deferring to the next frame matters. A direct call would read Instance while
                // _instance is still unassigned, because the assignment waits for this constructor
                // to return, and InitIfNeeded would then build another controller.
                MonoBehaviourInstance.ExecuteAtNextFrame(()=>RequestProductData());
            }
            else
            {
                // Otherwise the request waits for the config download event.
                AstroLords.Configs.ConfigController.Instance.OnDownloadConfigCompleteEvent += RequestProductData;
            }
            
        }

        protected abstract void RequestProductData(string[] productIds, Action<List<IAPProduct>> onProductsReceived);

        public static void RequestProductData()
        {
            // Unsubscribes first so a later config event does not request the products again.
            // Removing a handler that was never added does nothing.
            AstroLords.Configs.ConfigController.Instance.OnDownloadConfigCompleteEvent -= RequestProductData;

            var mobileInAppConfig = AstroLords.Configs.ConfigController.Instance.getConfig<ConfigMobileInApp>();

            var productIds = mobileInAppConfig.GetProductIds();
            // No configured product IDs means no request is made at all.
            if (productIds == null) return;

            IAPController.Instance.RequestProductData(productIds, (productList) =>
            {
                Debug.Log("!!!!!Product list received!!!!!");
                foreach (var product in productList)
                {
                    Debug.Log(product.ToString());
                }
                // Only a non-null list updates IAPModel.
                if (productList != null)
                {
                    InAppPurchase.UpdateProducts(productList);
                }
            });
        }

        protected abstract void PurchaseConsumable(string productId, Action<bool, string> onResponse);
        protected static string savedName = string.Empty;

        public static void MakePurchase(string productId)
        {
            Debug.Log("purchasing product");
            // Stores the current player name in savedName for subclasses. The purchase callback
            // below only logs, so the popup and isIAPActive are left to WaitForRequest.
            savedName = AstroLords.Player.PlayerModel.CurrPlayer.Name;
            Instance.isIAPActive = true;
            WaitingTimerPopup.Show();
            Instance.PurchaseConsumable(productId, (didSucceed, message) =>
            {
                Debug.Log("purchasing product " + productId + " result: " + didSucceed);
            });
        }


        protected static IIAPModelControllable InAppPurchase 
        { 
            get { return  IAPModel.Instance;} 
        }

        protected static IEnumerator WaitForRequest(WWW www)
        {
            // check for errors
            yield return www;
            var error = www.error;
            WaitingTimerPopup.Hide();
            // If the reply has pid and a true result, a success alert with the credited amount is
            // shown once the player is logged in, and storage is synced. If pid is missing or the
            // result is false, the error field is shown as an alert, and the same happens on a
            // transport error.
            if (string.IsNullOrEmpty(error))
            {
                Debug.Log("WWW Ok!: " + www.text);
                var json = www.text;

                CommandData commandData = Assets.Scripts.Utilities.CommandDataConverter.FromJsonStringToCommandData(json, "parsing iap ");
                
                if (commandData.ContainsKey("pid"))
                {
                    var product_id = commandData.GetString("pid");
                    var success = commandData.GetBool("result");
                    if (success == true)
                    {
                        var deuteriumAmount = commandData.GetInt("value");
                        GameController.ExecuteAfterConditionSatisfied(() => Assets.Scripts.Base.Logic.BaseModel.LoggedIn, () =>
                            {
                                PopUpController.Instance.showAlertWithMessageKey(string.Format("{0} {1} {2}", AstroLordsLocalization.getValue("IAP_SUCCESS_1"), deuteriumAmount, AstroLordsLocalization.getValue("IAP_SUCCESS_2")));
                                SyncCommand.SendUpdateUserStorage(null);
                            });
                    }
                    else
                    {
                        string err = commandData.GetString("error");
                        PopUpController.Instance.showAlertWithMessageKey(err);
                    }
                }
                else
                {
                    string err = commandData.GetString("error");
                    PopUpController.Instance.showAlertWithMessageKey(err);
                }
            }
            else
            {
                PopUpController.Instance.showAlertWithMessageKey(error);
            }
            // Runs on every path, so the flag is cleared even after an error alert.
            Instance.isIAPActive = false;
        }

    }
