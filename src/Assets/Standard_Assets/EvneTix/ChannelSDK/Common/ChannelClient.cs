/*
 * Bridges payment calls between C# and a Java channel controller. Like the ad client,
 * ChannelClient is an AndroidJavaProxy whose constructor passes Unity's current activity and
 * itself to the Java controller. Commands go out through channelClient by method name. Java
 * reports results by calling the lowercase on… methods, which raise C# events carrying the Java
 * string in PurchaseResultEventArgs. ProductInfo holds the four purchase strings on the C# side,
 * and InitiatePurchase rebuilds them as a Java object before the purchase starts.
 */
using System;
using UnityEngine;

namespace EvneTix.ChannelSDK.Common
{
    public class PurchaseResultEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the raw string from Java: an error text, a success message or, for resumed
		/// purchases, a product id.
		/// </summary>
		public string Message
		{
			get;
			set;
		}
	}

    public class ProductInfo
	{
        /// <summary>
        /// Set only in the constructor and read only through the get methods, so a ProductInfo does
        /// not change after it is built.
        /// </summary>
        private string ProductID;
        private string ProductName;
        private string ProductDes;
		private string ProductPrice;
		public ProductInfo (string _id, string _name, string _Des, string _Price)
		{
            this.ProductID = _id;
            this.ProductName = _name;
            this.ProductDes = _Des;
			this.ProductPrice = _Price;
        }

		public string getProductID ()
		{
            return ProductID;
		}

		public string getProductName ()
		{
            return ProductName;
        }

        public string getProductDes ()
		{
            return ProductDes;
		}

		public string getProductPrice ()
		{
			return ProductPrice;
		}
    }

    public class ChannelClient : AndroidJavaProxy
	{
        private AndroidJavaObject channelClient;
		public ChannelClient () : base ("com.ycoolgame.channelSDK.Common.IChannelControlListener")
        {
            AndroidJavaObject activity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
            // The Java controller gets this proxy as its listener, which is how the on… callbacks
            // are reached.
            channelClient = new AndroidJavaObject ("com.ycoolgame.channelSDK.Android.ChannelControl", new object[] {activity, this});
		}

        /// <summary>
        /// On the OnExit.
        /// </summary>
        public void OnExit()
        {
            this.channelClient.Call("OnExit");
        }

        public void InitStoreClient()
        {
            this.channelClient.Call("InitStoreClient");
		}

		public void ConstructItem (ProductInfo _infoID)
		{
            // The single item is wrapped so that Java receives one argument.
            this.channelClient.Call ("ConstructItem", new object[] {_infoID});
		}

        public void ConstructItem(ProductInfo[] _info)
        {
            // ProductInfo[] converts to object[] for the params parameter, so each product is sent
            // as a separate argument rather than as one array.
            this.channelClient.Call("ConstructItem", _info);
        }

        public ProductInfo GetProductInfo(string _itemID) 
		{
            return this.channelClient.Call<ProductInfo>("GetProductInfo", new object[] { _itemID });
        }

        public ProductInfo[] GetProductInfos()
        {
            return this.channelClient.Call<ProductInfo[]>("GetProductInfos");
        }

        public void InitiatePurchase (string ID)
		{
            // Sends only the id string; the overload below sends a product object built on the
            // Java side.
            this.channelClient.Call ("InitiatePurchase", new object[] {ID});
		}

        public void InitiatePurchase (ProductInfo product)
        {
            // Java builds its own product object from the four strings in id, name, description,
            // price order. That returned AndroidJavaObject is what InitiatePurchase receives,
            // since the C# ProductInfo has no Java counterpart to pass.
            AndroidJavaObject productInfo = this.channelClient.Call<AndroidJavaObject>("ConstructProductInfo", new object[] { product.getProductID(), product.getProductName(), product.getProductDes(), product.getProductPrice() });
                
            this.channelClient.Call("InitiatePurchase", new object[] { productInfo });
        }

        public event EventHandler<PurchaseResultEventArgs> OnInitializeFailed;
        public event EventHandler<PurchaseResultEventArgs> OnPurchaseFailed;
        public event EventHandler<PurchaseResultEventArgs> OnPurchaseSuccess;

        public void onInitializeFailed(string error)
        {
            Debug.Log("onInitializeFailed");
            // The event is raised only when subscribed; the log line above runs either way.
            if (this.OnInitializeFailed != null)
            {
                PurchaseResultEventArgs args = new PurchaseResultEventArgs()
                {
                    Message = error
                };

                this.OnInitializeFailed(this, args);
            }
        }

        public void onPurchaseSuccess(string error)
        {
            // Whatever string Java passes becomes Message, and the manager forwards it to the
            // game. Here the log line follows the event, whereas the other callbacks log first.
            if (this.OnPurchaseSuccess != null)
            {
                PurchaseResultEventArgs args = new PurchaseResultEventArgs()
                {
                    Message = error
                };

                this.OnPurchaseSuccess(this, args);
            }
            Debug.Log("onPurchaseSuccess");
        }

        public void onPurchaseFailed(string error)
        {
            Debug.Log("onPurchaseFailed");
            if (this.OnPurchaseFailed != null)
            {
                PurchaseResultEventArgs args = new PurchaseResultEventArgs()
                {
                    Message = error
                };

                this.OnPurchaseFailed(this, args);
            }
        }

        #region helper

        public T Call<T>(string _methodName, object[] _content)
        {
            return this.channelClient.Call<T>(_methodName, _content);
        }
        public void Call(string _methodName, object[] _content)
        {
            this.channelClient.Call(_methodName, _content);
        }
        #endregion

        #region 漏单控制

        /// <summary>
        /// 检查漏单
        /// </summary>
        public void CheckPay()
        {
            // The Java method name is lowercase here, unlike this wrapper's name; it must match
            // the Java side exactly.
            this.channelClient.Call("checkPay");
        }

        public void onResumePurchase(string ProductId)
        {
            Debug.Log("onResumePurchase");
            if (this.OnResumePurchase != null)
            {
                // Message carries the product id passed from Java.
                PurchaseResultEventArgs args = new PurchaseResultEventArgs()
                {
                    Message = ProductId
                };

                this.OnResumePurchase(this, args);
            }
        }

        public event EventHandler<PurchaseResultEventArgs> OnResumePurchase;

        #endregion
        #region 金科控量

        public int getJinKeControlNumber() 
        {
            // Returns the int produced by the Java method of the same name.
            return channelClient.Call<int>("getJinKeControlNumber");
        }

        #endregion
    }
}
