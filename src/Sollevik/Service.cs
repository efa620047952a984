/*
 * Lazily sets up a static service locator. The first GetService call creates a
 * ServiceAndroidFactory and makes sure a set of handler GameObjects exists, and every call then
 * delegates to that factory. The handlers are kept across scene loads and hidden from the editor
 * hierarchy.
 */
using UnityEngine;

namespace Sollevik {

public static class Service
{
    private static IServiceFactory factory;
    /// <summary>
    /// Guards the one-time setup in GetService; nothing in this class resets it.
    /// </summary>
    private static bool initialized = false;

    public static T GetService<T>()
    {
        if (!initialized)
        {
            // The flag is set before the factory and handlers are built. If either step throws,
            // later calls skip setup and use whatever factory was already assigned.
            initialized = true;
            factory = new ServiceAndroidFactory();
            InitHandlers();
        }

        // Resolving T, including what happens for an unregistered type, is left entirely to the
        // factory.
        return factory.GetService<T>();
    }

    /// <summary>
    /// Each block looks up a handler object by name and creates one only when none is found, so
    /// running this while the handlers exist adds no duplicates. GameObject.Find matches active
    /// objects only.
    /// </summary>
    private static void InitHandlers()
    {
        GameObject obj;

        // The name passed to Find and the name given to the new GameObject must be the same
        // string; otherwise the lookup never matches the object it created.
        obj = GameObject.Find("AuthorizationHandler");
        if (obj == null)
        {
            obj = new GameObject("AuthorizationHandler");
            obj.AddComponent<AuthorizationHandler>();
            // Object resolves to UnityEngine.Object here, since only UnityEngine is imported;
            // DontDestroyOnLoad keeps the handler alive across scene changes.
            Object.DontDestroyOnLoad(obj);
            // HideInHierarchy hides the object from the editor's hierarchy view.
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("AppProfilesHandler");
        if (obj == null)
        {
            obj = new GameObject("AppProfilesHandler");
            obj.AddComponent<AppProfilesHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("TermsHandler");
        if (obj == null)
        {
            obj = new GameObject("TermsHandler");
            obj.AddComponent<TermsHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("InheritCodeHandler");
        if (obj == null)
        {
            obj = new GameObject("InheritCodeHandler");
            obj.AddComponent<InheritCodeHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("FriendHandler");
        if (obj == null)
        {
            obj = new GameObject("FriendHandler");
            obj.AddComponent<FriendHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("PurchaseHandler");
        if (obj == null)
        {
            obj = new GameObject("PurchaseHandler");
            obj.AddComponent<PurchaseHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("PushHandler");
        if (obj == null)
        {
            obj = new GameObject("PushHandler");
            obj.AddComponent<PushHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("SnsHandler");
        if (obj == null)
        {
            obj = new GameObject("SnsHandler");
            obj.AddComponent<SnsHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("UserHandler");
        if (obj == null)
        {
            obj = new GameObject("UserHandler");
            obj.AddComponent<UserHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("WalletHandler");
        if (obj == null)
        {
            obj = new GameObject("WalletHandler");
            obj.AddComponent<WalletHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("WebViewHandler");
        if (obj == null)
        {
            obj = new GameObject("WebViewHandler");
            obj.AddComponent<WebViewHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("CommunityHandler");
        if (obj == null)
        {
            obj = new GameObject("CommunityHandler");
            obj.AddComponent<CommunityHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("RmsHandler");
        if (obj == null)
        {
            obj = new GameObject("RmsHandler");
            obj.AddComponent<RmsHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        obj = GameObject.Find("AdminHandler");
        if (obj == null)
        {
            obj = new GameObject("AdminHandler");
            obj.AddComponent<AdminHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }

        // This is the last of fifteen handlers. Adding a handler type needs another block with the
        // same four steps, using the same name string in both places.
        obj = GameObject.Find("AgeVerificationHandler");
        if (obj == null)
        {
            obj = new GameObject("AgeVerificationHandler");
            obj.AddComponent<AgeVerificationHandler>();
            Object.DontDestroyOnLoad(obj);
            obj.hideFlags = HideFlags.HideInHierarchy;
        }
    }

}

}
