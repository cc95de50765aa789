// Stand-in for Prime31 Google IAB (Android billing): a product the store offers
namespace Prime31
{
    public class GoogleSkuInfo
    {
        public string productId { get; set; }
    }
}
