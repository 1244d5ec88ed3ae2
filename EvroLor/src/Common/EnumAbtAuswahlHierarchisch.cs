/*
 * Two enums: node kinds OrgUnit and User, and the Hierarchisch versus Einzeln choice.
 */
namespace EvroLor.Common
{
    public enum NodeType{OrgUnit,User}
    public enum EnumAbtAuswahlHierarchisch {Hierarchisch,Einzeln }
}
