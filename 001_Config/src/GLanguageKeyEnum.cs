// Named language keys; the value is the LanguageConfig id.
public enum GLanguageKeyEnum
{
    IDKEY_GLZH_4782 = 4782,
    IDKEY_GLZH_4846 = 4846,
    IDKEY_GLZH_4986 = 4986,
    IDKEY_GLZH_4987 = 4987,
    IDKEY_GLZH_7873 = 7873,
    IDKEY_GLZH_7905 = 7905,
    IDKEY_GLZH_7906 = 7906,
    IDKEY_GLZH_7935 = 7935,
    IDKEY_GLZH_7948 = 7948,
}
