/*
 * Lists option and stream categories as enums numbered from zero, except FileOption_Max, which is
 * explicitly 4.
 */
namespace MediaInfoLib
{
    public enum InfoFileOptions
    {
        FileOption_Nothing,
        FileOption_Recursive,
        FileOption_CloseAll,
        FileOption_Max = 4
    }

    public enum InfoOptions
    {
        ShowInInform,
        Support,
        ShowInSupported,
        TypeOfValue
    }

    public enum StreamKind
    {
        General,
        Video,
        Audio,
        Text,
        Chapters,
        Image
    }
}
