using System;
using System.Collections.Generic;
using BPCore.Logic;
using BPProtocol;
using BPProtocol.Utility;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases: the store's products (the IAP table), a purchase, and the server's check of
/// it. A paid purchase is kept as a validation request (per user) until the server has checked it,
/// so a purchase cut off by a crash is checked at the next login.
/// </summary>
public class IAPManager : TMonoSingleton<IAPManager>, IStoreListener
{
	private const string m_kValidationKey = "IAPValidation_";
	private const string m_kPriceKey = "IAPPrice_";

	private IStoreController m_storeController;
	private Action<string, RewardResultInfo> m_purchaseCallback;

	public override void Initialize()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (IAPData data in LogicDataManager.Instance.IAPDataStorage.IAPDataDict.Values)
		{
			builder.AddProduct(data.productID, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public override void Destroy()
	{
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_storeController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogWarning("IAPManager: the store did not start: " + error);
	}

	public string GetProductID(int iapID)
	{
		return LogicDataManager.Instance.IAPDataStorage.IAPDataDict[iapID].productID;
	}

	/// <summary>
	/// The store's price and title of a product; null while the store has not answered.
	/// </summary>
	public ProductMetadata GetMetaData(string productID)
	{
		if (m_storeController == null)
		{
			return null;
		}
		Product product = m_storeController.products.WithID(productID);
		return product == null ? null : product.metadata;
	}

	/// <summary>
	/// The price the store last told for the product, or the table's price.
	/// </summary>
	public string LoadPriceString(string productID, IAPData iapData)
	{
		return PlayerPrefs.GetString(m_kPriceKey + productID, iapData.price);
	}

	public void SavePriceString(string productID, string price)
	{
		PlayerPrefs.SetString(m_kPriceKey + productID, price);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Buys the product of an IAP id; callback gets an error text, or null and the reward. A
	/// purchase the store does not complete gives the store's failure reason.
	/// </summary>
	public void IAPReadyRequest(int iapID, Action<string, RewardResultInfo> callback)
	{
		if (m_storeController == null)
		{
			callback(InitializationFailureReason.PurchasingUnavailable.ToString(), null);
			return;
		}
		m_purchaseCallback = callback;
		UIManager.Instance.OnLoadingActive(true);
		m_storeController.InitiatePurchase(GetProductID(iapID));
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		string uid = ClientDataManager.Instance.UserUID;
		IAPValidationRequest request = new IAPValidationRequest();
		PlayerPrefs.SetString(m_kValidationKey + uid, Utility.BytesToBase64String(request.Encode()));
		PlayerPrefs.Save();

		Action<string, RewardResultInfo> callback = m_purchaseCallback;
		m_purchaseCallback = null;
		RequestIAPValidation(request, (error, result) =>
		{
			if (string.IsNullOrEmpty(error))
			{
				ClearValidationRequestMessage(uid);
			}
			if (callback != null)
			{
				callback(error, result);
			}
		});
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("IAP: purchase failed: " + reason);
		UIManager.Instance.OnLoadingActive(false);
		Action<string, RewardResultInfo> callback = m_purchaseCallback;
		m_purchaseCallback = null;
		if (callback != null)
		{
			callback(reason.ToString(), null);
		}
	}

	/// <summary>
	/// The user's purchase that the server has not checked yet, or null.
	/// </summary>
	public IAPValidationRequest GetValidationRequestMessage(string uid)
	{
		string text = PlayerPrefs.GetString(m_kValidationKey + uid, string.Empty);
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		return ProtobufUtility.Deserialize<IAPValidationRequest>(Utility.Base64StringToBytes(text));
	}

	public void ClearValidationRequestMessage(string uid)
	{
		PlayerPrefs.DeleteKey(m_kValidationKey + uid);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Has the server check a purchase; callback gets null and the reward, or the error's name.
	/// </summary>
	public void RequestIAPValidation(IAPValidationRequest request, Action<string, RewardResultInfo> callback)
	{
		UIManager.Instance.OnLoadingActive(true);
		NetworkManager.Instance.RequestMessage<IAPValidationRequest, IAPValidationResult>(request,
			(result) =>
			{
				UIManager.Instance.OnLoadingActive(false);
				callback(null, new RewardResultInfo());
			},
			(errorType) =>
			{
				UIManager.Instance.OnLoadingActive(false);
				callback(errorType.ToString(), null);
			});
	}
}
