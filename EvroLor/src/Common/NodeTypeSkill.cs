/*
 * Three node kinds, Skill, SkillCategory and Root, with Skill as the zero value.
 */
namespace Evrolor.Common
{
    public enum NodeTypeSkill { Skill, SkillCategory, Root };
}
