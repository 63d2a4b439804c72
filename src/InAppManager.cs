/*
 * Registers shop products with Unity IAP, keeps the store controller once initialization succeeds,
 * and turns bought or already-owned products into in-game grants. Init builds the catalog from the
 * shop data and starts initialization, then OnInitialized stores the controller and copies
 * localized prices back into that data. Puchase does nothing until the controller exists, and both
 * ProcessPurchase and OnPurchaseFailed hand the product id to GiveProduct.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;


public class InAppManager : IStoreListener
{
    private static InAppManager instance = null;

    private StandardPurchasingModule purchaseModule;
    /// <summary>
    /// Null until OnInitialized runs; Puchase and SetLocalPrice both depend on it.
    /// </summary>
    private IStoreController storeControll;

    public InAppManager()
    {

    }

    public static InAppManager Instance
    {
        get
        {
            if (instance == null)
                instance = new InAppManager();

            return instance;
        }
    }

    public void Init()
    {
        purchaseModule = StandardPurchasingModule.Instance();
        ConfigurationBuilder builder;
        builder = ConfigurationBuilder.Instance(purchaseModule);



        // COINGET ids are registered as consumable and REMOVEADS ids as non-consumable; any other
        // item type is left out of the catalog, so it cannot be bought through Puchase.
        for (int i = 0; i < Singleton<DataManager>.Instance.shop.m_arrayShopData.Length; i++)
        {

            if (Singleton<DataManager>.Instance.shop.m_arrayShopData[i].itemType == SHOP_ITEM_TYPE.COINGET)
            {
                builder.AddProduct(Singleton<DataManager>.Instance.shop.m_arrayShopData[i].id, ProductType.Consumable);
            }
            else if (Singleton<DataManager>.Instance.shop.m_arrayShopData[i].itemType == SHOP_ITEM_TYPE.REMOVEADS)
            {
                builder.AddProduct(Singleton<DataManager>.Instance.shop.m_arrayShopData[i].id, ProductType.NonConsumable);
            }
        }

        // Every special shop entry is registered as consumable, whatever its contents.
        for (int i = 0; i < Singleton<DataManager>.Instance.shop.m_arraySpecialShopData.Length; i++)
        {
            builder.AddProduct(Singleton<DataManager>.Instance.shop.m_arraySpecialShopData[i].id, ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public void Puchase(string id)
    {
        // Requests made before initialization finishes, or after it failed, are dropped without
        // notice.
        if (this.storeControll == null)
        {
            return;
        }

        this.storeControll.InitiatePurchase(storeControll.products.WithStoreSpecificID(id));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeControll = controller;
        SetLocalPrice();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("error = " + error);
    }

    void SetLocalPrice()
    {
        // Matches each store product to shop data by definition id and overwrites that item's
        // price text; products with no matching item are skipped.
        for (int i = 0; i < this.storeControll.products.all.Length; i++)
        {
            var item = Singleton<DataManager>.Instance.shop.GetShopItemDataByID(this.storeControll.products.all[i].definition.id);
            if (item != null)
            {
                item.strPrice = this.storeControll.products.all[i].metadata.localizedPriceString;
            }

        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        GiveProduct(e.purchasedProduct.definition.id, true);
        // Complete tells Unity IAP the transaction is finished right after the grant, so it is not
        // delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, PurchaseFailureReason p)
    {
        // A duplicate transaction still grants the item, with isShowPopup false; every other
        // failure reason is ignored.
        if(p == PurchaseFailureReason.DuplicateTransaction)
        {
            GiveProduct(i.definition.id, false);
        }
    }

    //제품 지급
    void GiveProduct(string inappID, bool isShowPopup)
    {
        Singleton<ControlManager>.Instance.shop.PurchaseItem(inappID);
    }
}
