/*
 * Sorts file extensions into four coarse kinds to choose an image key. The constructor fills three
 * fixed lists of dotted, lower-case extensions for video, audio and images, and GetImageKey looks
 * a given extension up in them. Lookups are exact string matches, so an extension matches only in
 * the stored form, with its leading dot. An extension found in none of the lists falls back to the
 * key "file".
 */
using System;
using System.Collections.Generic;
namespace mcat
{
  /// <since>2009-09-04</since>
  public class FileTypes
  {
    /// <summary>
    /// Video extensions win over the other lists, because GetImageKey checks this list first.
    /// </summary>
    List<string> _videoTypes = new List<string>();
    /// <summary>
    /// Some audio extensions, such as ".mod", ".mts" and ".box", also appear in the video list, so
    /// they are never reported as audio.
    /// </summary>
    List<string> _audioTypes = new List<string>();
    /// <summary>
    /// Image extensions are checked last, after video and audio.
    /// </summary>
    List<string> _imageTypes = new List<string>();

    public FileTypes()
    {
      // Entries are stored with a leading dot and in lower case, the form GetImageKey compares
      // against after lower-casing its argument. An entry listed twice changes nothing, since the
      // lists are only searched.
      _videoTypes.AddRange(new string[] { 
				".3g2", ".3gp", ".3gp2", ".3gpp", ".3mm", ".60d", ".aep", ".ajp", ".amv", ".amx", ".asf", ".asx", ".avb", 
				".avi", ".avs", ".avsem", ".axm", ".bik", ".bin", ".bix", ".box", ".byu", ".camng", ".cvc", ".d2v", ".d3v",
        ".dat", ".dce", ".dif", ".dir", ".divx", ".dmb", ".dpg", ".dv", ".dvr-ms", ".dvx", ".dxr", ".evo", ".eye", 
        ".fcp", ".flc", ".flh", ".fli", ".flv", ".flx", ".gl", ".grasp", ".gvi", ".gvp", ".ifo", ".imovieproj", 
        ".imovieproject", ".ivf", ".ivr", ".ivs", ".izz", ".izzy", ".lsf", ".lsx", ".m1pg", ".m1v", ".m21", ".m2t",
        ".m2ts", ".m2v", ".m4e", ".m4u", ".m4v", ".mgv", ".mjp", ".mkv", ".mnv", ".mod", ".moov", ".mov", ".movie",
        ".mp21", ".mp21", ".mp4", ".mpe", ".mpeg", ".mpg", ".mpv2", ".mqv", ".msdvd", ".msh", ".mswmm", ".mts",
        ".mtv", ".mvb", ".mvc", ".nsv", ".nvc", ".ogm", ".par", ".pds", ".piv", ".playlist", ".pmf", ".pro",
        ".prproj", ".prx", ".pxv", ".qt", ".qtch", ".qtz", ".rdb", ".rm", ".rmvb", ".rp", ".rts", ".rts", ".rv", 
        ".sbk", ".scm", ".scm", ".scn", ".sfvidcap", ".smil", ".smk", ".smv", ".spl", ".ssm", ".str", ".svi", 
        ".swf", ".swi", ".tda3mt", ".tivo", ".tod", ".tp", ".ts", ".vdo", ".veg", ".vf", ".vfw", ".vid", ".viewlet", 
        ".viv", ".vivo", ".vlab", ".vob", ".vp6", ".vp7", ".vro", ".wcp", ".wm", ".wmd", ".wmmp", ".wmv", ".wmx", ".wvx",
        ".xvid", ".yuv", ".zm1", ".zm2", ".zm3", ".zmv"});

      _audioTypes.AddRange(new string [] { 
				".4mp", ".669", ".6cm", ".8cm", ".8med", ".8svx", ".a2m", ".aa", ".aa3", ".aac",
        ".abc", ".ac3", ".acd", ".act", ".adg", ".ahx", ".aif", ".aifc", ".aiff", ".ais",
        ".akp", ".al", ".alaw", ".all", ".amr", ".ams", ".ams", ".aob", ".ape", ".ase",
        ".atrac", ".au", ".aud", ".aup", ".avr", ".band", ".bap", ".bdd", ".box", ".bwf",
        ".c01", ".caf", ".cda", ".cdr", ".cel", ".cidb", ".cmf", ".copy", ".cpr", ".csh",
        ".cwp", ".d00", ".d01", ".dcf", ".dcm", ".dct", ".dewf", ".df2", ".dfc", ".dig",
        ".dls", ".dm", ".dmf", ".dsf", ".dsm", ".dsp", ".dss", ".dtm", ".dts", ".dvf",
        ".dwd", ".ear", ".efa", ".efe", ".efk", ".efq", ".efs", ".efv", ".emd", ".esps",
        ".f2r", ".f32", ".f3r", ".f64", ".far", ".fff", ".flac", ".flp", ".fsm", ".fzb",
        ".fzf", ".fzv", ".g721", ".g723", ".g726", ".gig", ".gp5", ".gpk", ".gsm", ".ics",
        ".iff", ".ins", ".it", ".iti", ".its", ".jam", ".k25", ".k26", ".kar", ".kin",
        ".kmp", ".koz", ".krz", ".ksc", ".ksf", ".ktp", ".l", ".lso", ".lvp", ".lwv",
        ".m3u", ".m4a", ".m4b", ".m4p", ".m4r", ".ma1", ".mdl", ".med", ".mgv", ".mid",
        ".midi", ".miniusf", ".mka", ".mmf", ".mod", ".mp1", ".mp2", ".mp3", ".mpa",
        ".mpc", ".mpd", ".mpga", ".mpu", ".mp_", ".msv", ".mt2", ".mte", ".mti", ".mtm",
        ".mtp", ".mts", ".mus", ".mws", ".mzp", ".nap", ".nki", ".nrt", ".nsa", ".nsf",
        ".nst", ".ntn", ".nwc", ".odm", ".ogg", ".okt", ".oma", ".omf", ".omg", ".omx",
        ".ots", ".pac", ".pat", ".pbf", ".pca", ".pcg", ".pcm", ".phy", ".pla", ".pls",
        ".pna", ".prg", ".psm", ".ptf", ".ptm", ".pts", ".pvc", ".qcp", ".r", ".r1m",
        ".ra", ".ram", ".raw", ".rbs", ".rex", ".rfl", ".rmf", ".rmi", ".rmj", ".rmx",
        ".rng", ".rol", ".rsn", ".rso", ".rti", ".rtm", ".rts", ".s3i", ".s3m", ".saf",
        ".sam", ".sb", ".sbi", ".sbk", ".sc2", ".sd", ".sd2", ".sds", ".sdx", ".ses",
        ".sf", ".sf2", ".sfk", ".sfl", ".shn", ".sib", ".sid", ".smf", ".smp", ".snd",
        ".sng", ".sou", ".sppack", ".sprg", ".sseq", ".ssnd", ".stm", ".stx", ".svx",
        ".sw", ".swa", ".syh", ".syw", ".syx", ".td0", ".tfmx", ".thx", ".toc", ".tsp",
        ".txw", ".u", ".ub", ".ulaw", ".ult", ".ulw", ".uni", ".usf", ".usflib", ".uw",
        ".uwf", ".vag", ".val", ".vmd", ".vmf", ".voc", ".voi", ".vox", ".vqf", ".vrf",
        ".vyf", ".w01", ".wav", ".wave", ".wax", ".wfb", ".wfd", ".wfp", ".wma", ".wow",
        ".wpk", ".wproj", ".wrk", ".wus", ".wut", ".wv", ".wvc", ".wwu", ".xfs", ".xi",
        ".xm", ".xmf", ".xmi", ".xp", ".xspf", ".xt", ".zvd"});

      _imageTypes.AddRange(new string [] { 
				".3dm", ".3dmf", ".3dv", ".ai", ".bmp", ".drw", ".dxf", ".eps", ".gif", ".ico", ".indd",
        ".jpeg", ".jpg", ".mng", ".pct", ".png", ".ps", ".psd", ".psp", ".qxd", ".qxp", ".svg", 
        ".tif"});
    }

    /// <summary>
    /// Returns the key of the first list, in the order video, audio, image, that contains the
    /// lower-cased extension. For example, ".MOD" becomes ".mod", is found in the video list and
    /// yields "video", even though it is also an audio extension. "mp3" without a dot matches
    /// nothing and yields "file", as does an empty string. A null argument throws at ToLower.
    /// </summary>
    public string GetImageKey(string ext)
    {
      if (_videoTypes.Contains(ext.ToLower()))
      {
        return "video";
      }
      else if (_audioTypes.Contains(ext.ToLower()))
      {
        return "audio";
      }
      else if (_imageTypes.Contains(ext.ToLower()))
      {
        return "image";
      }
      else
      {
        return "file";
      }
    }
  }
}
