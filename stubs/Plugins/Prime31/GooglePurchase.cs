// Stand-in for Prime31 Google IAB (Android billing): a purchase as the store reports it
namespace Prime31
{
    public class GooglePurchase
    {
        public string productId { get; set; }
        public string originalJson { get; set; }
        public string signature { get; set; }
    }
}
