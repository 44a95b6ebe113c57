namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// Deployment slot of an Azure instance
    /// </summary>
    public enum AzureDeploymentSlotTypeCode
    {
        /// <summary>
        /// Zero is what an unset slot field holds, so it reads as Undefined.
        /// </summary>
        Undefined = 0,
        Production = 1,
        Staging = 2,
    }
}
