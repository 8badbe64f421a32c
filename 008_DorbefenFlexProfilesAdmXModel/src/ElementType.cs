/*
 * Lists the kinds of value a policy element can hold, one kind per enum member.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model
{
    public enum ElementType
    {
        ElementType_Boolean,
        ElementType_Decimal,
        ElementType_LongDecimal,
        ElementType_Text,
        ElementType_Enum,
        ElementType_List,
        ElementType_MultiText
    }
}
