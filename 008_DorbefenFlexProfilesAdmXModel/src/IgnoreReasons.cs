/*
 * Numeric codes for ignore reasons. Each value is set by hand, so reordering the members changes
 * no number.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model
{
    public enum IgnoreReasons
    {
        ClientSideExtensionIsNotSupported = 2,
        ContentsDoNotContainCategoriesOrPolicies = 4,
        InvalidGroupPolicyDefinition = 5,
        NonReferencedCategoriesFound = 3,
        NonUniqueTargetNamespace = 6,
        Unknown = 1,
        UnsupportedRegistryLocation = 0
    }
}
