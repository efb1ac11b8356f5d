using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the player's Kongregate session: login status, A/B test groups, analytics events and purchase tracking.
/// </summary>
public class KongregateManager : BanditsSingleton<KongregateManager>
{
    #region Public Enums
    public enum LoginStatus
    {
        None,
        Processing,
        Guest,
        LoggedIn,
    }
    #endregion

    #region Public Constants
    public const string DefaultGroup = "A";
    #endregion

    #region Public Properties
    public LoginStatus CurrentStatus
    {
        get;
        private set;
    }

    public List<KeyValuePair<string, Dictionary<string, object>>> SentEvents
    {
        get;
        private set;
    }
    #endregion

    #region Lifecycle
    protected override void Init()
    {
        base.Init();
        SentEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();
        CurrentStatus = KongregateAPI.GetAPI().Services.IsGuest() ? LoginStatus.Guest : LoginStatus.LoggedIn;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// A row of a table belongs to the player's game when it is in no test, or in the test group the player is in.
    /// </summary>
    public bool CheckABTestGroup(string testName, string tableName, string testGroup)
    {
        if (string.IsNullOrEmpty(testName) || string.IsNullOrEmpty(testGroup))
        {
            return true;
        }

        return testGroup.Trim() == GroupForTest(testName.Trim());
    }

    public string GroupForTest(string testName)
    {
        return DefaultGroup;
    }

    public Dictionary<string, object> RetriveCommonProperties()
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties["client_version"] = Application.version;
        properties["platform"] = Application.platform.ToString();

        return properties;
    }

    public void SendEvent(string eventName, Dictionary<string, object> eventParams)
    {
        SentEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, eventParams));
        KongregateAPI.GetAPI().Analytics.AddEvent(eventName, eventParams);
    }

    public void StartPurchase(object product, string productName, string contextOfOffer)
    {
        SendEvent("iap_start", new Dictionary<string, object>() { { "product", productName }, { "context_of_offer", contextOfOffer } });
    }

    public void FinishPurchaseSuccess(string transactionIdentifier, string productName, string contextOfOffer, string message)
    {
        SendEvent("iap_success", new Dictionary<string, object>() { { "product", productName }, { "transaction", transactionIdentifier } });
    }

    public void FinishPurchaseFailure(string transactionIdentifier, string productName, string contextOfOffer, string message)
    {
        SendEvent("iap_failure", new Dictionary<string, object>() { { "product", productName }, { "message", message } });
    }

    public void FinishPurchaseReceiptFailure(string transactionIdentifier, string productName, string contextOfOffer)
    {
        SendEvent("iap_receipt_failure", new Dictionary<string, object>() { { "product", productName }, { "transaction", transactionIdentifier } });
    }
    #endregion
}
