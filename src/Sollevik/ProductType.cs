/*
 * String values naming product kinds: consumable, non-consumable and subscription.
 */
namespace Sollevik
{
    public class ProductType
    {
        public const string Consumable = "consumable";

        public const string NonConsumable = "non-consumable";

        public const string Subscription = "subscription";
    }
}
