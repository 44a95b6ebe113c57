namespace lorrevia.INIStoreV2.UCSCTR
{
    /// <summary>
    /// Node type a node was sold as (stored as int; the values mirror SalesNodeTypeCode,
    /// AzureRole190/290 are the legacy Azure role codes)
    /// </summary>
    public enum AllowSalesNodeTypeCode
    {
        /// <summary>
        /// The numbers are what is stored, so a member must keep its value. The hundreds digit
        /// groups the platform: 1xx Windows, 2xx Linux.
        /// </summary>
        Windows = 100,
        WindowsOnAzureRole = 110,
        WindowsOnAzureVM = 120,
        WindowsOnAmazon = 130,
        AzureRole190 = 190,
        Linux = 200,
        LinuxOnAzureVM = 220,
        LinuxOnAmazon = 230,
        AzureRole290 = 290,
        SQLAzure = 300,
        NetworkDevice = 400,
    }
}
