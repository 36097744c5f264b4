/// <summary>
/// Lists the setting kinds: sound, music and effect.
/// </summary>
public enum SettingEnum {
    Sound,
    Music,
    Effect
}
