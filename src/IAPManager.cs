/*
 * Links Unity IAP to the game server's chip plans. InitializePurchasing registers every plan
 * already held in NetworkUtility.chipPlanDataAl as a consumable product, so the chipplans answer
 * must arrive before it runs. The store then hands its controller to OnInitialized. BuyProductID
 * starts a purchase through that controller. A paid purchase is passed on as a buychips request.
 * Every failure ends in MenuScript's response popup, including one raised here for a product that
 * cannot be bought.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Store listener for the chip plans. InitializePurchasing registers the plans' product ids; a paid
/// purchase asks the server to credit the plan's chips, a failed one is told in response_popup.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance;
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    void Start()
    {
        Instance = this;
    }

    public void InitializePurchasing()
    {
        // Once OnInitialized has stored a controller, later calls return here, and the product
        // list stays as it was first registered.
        if (m_StoreController != null)
        {
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (ChipPlanModel plan in NetworkUtility.Instance.chipPlanDataAl)
        {
            builder.AddProduct(plan.p_id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProductID(string productId)
    {
        // Before initialization, or for an id the store does not list, product is null, and the
        // failure branch runs with reason ProductUnavailable.
        Product product = m_StoreController == null ? null : m_StoreController.products.WithID(productId);
        if (product != null && product.availableToPurchase)
        {
            m_StoreController.InitiatePurchase(product);
        }
        else
        {
            OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        NetworkUtility.Instance.PurchaseChips(args.purchasedProduct.definition.id);
        // Complete closes the store transaction as soon as the credit request is sent, without
        // waiting for the server's buychips answer.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        MenuScript.Instance.response_popup.SetActive(true);
        MenuScript.Instance.response_text.text = "Purchase failed: " + failureReason;
        MenuScript.Instance.StartCoroutine("_wait");
    }
}
