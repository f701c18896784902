/// <summary>
/// Groups fixed resource strings as compile-time constants in static classes and nested structs.
/// Folder prefixes end in a slash so a caller can append a file name, while sound-effect keys
/// already include the "sndfx/" folder.
/// </summary>
public static class ResPath
{
    public const string sndfx_coin = "sndfx/coin";
    public const string sndfx_coin_add = "sndfx/coin_add";
    public const string sndfx_diamond = "sndfx/diamond";
    public const string sndfx_coin_ground = "sndfx/coin_ground";
    public const string sndfx_player_hit_normal = "sndfx/hit";
    public const string sndfx_player_hit_ice = "sndfx/hit_ice";
    public const string sndfx_player_hit_explode = "sndfx/hit_explode";
    /// <summary>
    /// Because each prefix ends with "/", appending a name yields a relative path: "items/" +
    /// "coin" gives "items/coin".
    /// </summary>
    public const string ppath_items = "items/";
    public const string ppath_players = "players/";
    public const string ppath_enemys = "enemys/";
    public const string ppath_uiitem = "uiitem/";
    public const string spath_bgms = "bgms/";
    public const string spath_sndfx = "sndfx/";
    public const string player_part = "player_part/";
    /// <summary>
    /// soundfx holds the same text as spath_sndfx, so either constant produces the same path.
    /// </summary>
    public const string soundfx = "sndfx/";
    public const string equie_default = "player_part/p_bai/";
}

public static class ResString
{
    /// <summary>
    /// Layer and tag constants stay separate even where their text matches, since "Player" and
    /// "ground" appear in both groups.
    /// </summary>
    public const string layer_player = "Player";
    public const string layer_ground = "ground";
    public const string layer_item = "Item";
    public const string layer_temp = "Temp";

    public const string tag_player = "Player";
    public const string tag_copy_player = "CopyPlayer";
    public const string tag_ground = "ground";
    public const string tag_wall = "wall";
    public const string tag_enemy = "enemy";
    public const string tag_shadow = "shadow";
}

public static class ResourcesPath
{
    /// <summary>
    /// These structs hold only constants, so they act as nested name scopes, read as
    /// ResourcesPath.Image.Items.
    /// </summary>
    public struct Image
    {
        public const string Career = "Icon/Career/";
        public const string Equips = "Icon/Equips/";
        public const string Items = "Icon/Items/";
        public const string Pets = "Icon/Pets/";
        public const string Skills = "Icon/Skills/";
        public const string oldEquips = "Icon/oldEquips/";
        public const string oldItems = "Icon/oldItems/";
        public const string oldPets = "Icon/oldPet/";
        public const string oldSkills = "Icon/oldSkills/";
        public const string Card = "CardView/";
    }

    public struct Skill
    {
        public const string path = "Icon/SkillCard/";
    }
}
