/* Stand-in for the Windows Installer library msi.dll, built as libmsi.so beside the plugin: no
   installed product is related to any upgrade code. */
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_UNKNOWN_PRODUCT 1605

unsigned int MsiEnumRelatedProducts(const void *upgradeCode, int reserved, int index, void *productCode)
{
    return ERROR_NO_MORE_ITEMS;
}

int MsiGetProductInfo(const void *product, const void *property, void *value, int *length)
{
    return ERROR_UNKNOWN_PRODUCT;
}
