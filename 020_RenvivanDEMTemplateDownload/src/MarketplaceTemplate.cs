namespace Renvivan.DEM.TemplateDownload
{
    /// <summary>
    /// One configuration template as the Marketplace lists it.
    /// </summary>
    public class MarketplaceTemplate
    {
        /// <summary>The Marketplace's identifier of the template, used to download it.</summary>
        public string Id { get; internal set; }

        /// <summary>The template's name, which is also the name of its Flex config file.</summary>
        public string Name { get; internal set; }

        /// <summary>The category path the template is listed under ("/"-separated, empty at the top).</summary>
        public string Category { get; internal set; }

        /// <summary>The template's description, or null when it has none.</summary>
        public string Description { get; internal set; }

        /// <summary>The size of the template's Flex config file in bytes.</summary>
        public long Size { get; internal set; }
    }
}
