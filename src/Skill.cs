/// <summary>
/// Two enums: selection mode (Multple or One) and three roles.
/// </summary>
public enum SelectType
{
    Multple,        //多选
    One             //单选
}

public enum SkillRole
{
    Player,
    Girl,
    Fairy,
}
