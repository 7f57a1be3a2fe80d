using System;
using System.Collections.Generic;
using ALVERIX.VketCloudSDK.Exporter;
using UnityEngine;
using UnityEngine.Video;

namespace ALVERIX.VketCloudSDK.Builder.Components
{
    /// <summary>
    /// The world's settings: the avatars of its field.
    /// </summary>
    public class VketCloudSetting : MonoBehaviour
    {
        public AvatarFieldSetting AvatarFieldSetting = new AvatarFieldSetting();
    }

    /// <summary>
    /// The avatars that a field offers and the dummy avatars standing in it.
    /// </summary>
    [Serializable]
    public class AvatarFieldSetting
    {
        public List<AvatarFile> avatars = new List<AvatarFile>();
        public List<DummyAvatar> dummyavatars = new List<DummyAvatar>();
    }

    /// <summary>
    /// An avatar standing in the field, from an HEO file.
    /// </summary>
    [Serializable]
    public class DummyAvatar
    {
        public UnityEngine.Object heo;
    }

    /// <summary>
    /// One avatar: its model, its thumbnails and its emotion and motion files.
    /// </summary>
    [Serializable]
    public class AvatarFile
    {
        public string id;
        public UnityEngine.Object vrm;
        public string filename_png;
        public Texture thumbnail;
        public Texture en_thumbnail;
        public List<EmotionBlock> emotions = new List<EmotionBlock>();
        public List<MotionBlock> motions = new List<MotionBlock>();
    }

    /// <summary>
    /// An avatar's emotion, from an HEM file.
    /// </summary>
    [Serializable]
    public class EmotionBlock
    {
        public UnityEngine.Object hem;
    }

    /// <summary>
    /// An avatar's motion, from an HEM file.
    /// </summary>
    [Serializable]
    public class MotionBlock
    {
        public UnityEngine.Object hem;
    }

    /// <summary>
    /// A field of the world, exported to an HEO file.
    /// </summary>
    public class HEOField : MonoBehaviour
    {
        public HEOFieldSetting field = new HEOFieldSetting();
    }

    /// <summary>
    /// The exported file of a field.
    /// </summary>
    [Serializable]
    public class HEOFieldSetting
    {
        public string filename;
    }

    /// <summary>
    /// A model placed in the world; fileMode picks which of its files is exported.
    /// </summary>
    public class HEOObject : MonoBehaviour
    {
        public FileModeType fileMode;
        public UnityEngine.Object heoOrVrm;
        public UnityEngine.Object vrm;
        public UnityEngine.Object glb;
        public UnityEngine.Object hrmPng;
        public HEOObjectSetting @object = new HEOObjectSetting();
    }

    /// <summary>
    /// The exported emissive (HRM) file of an object.
    /// </summary>
    [Serializable]
    public class HEOObjectSetting
    {
        public string filename_png;
    }

    /// <summary>
    /// A particle effect, from an HEP file.
    /// </summary>
    public class HEOParticle : MonoBehaviour
    {
        public UnityEngine.Object hep;
    }

    /// <summary>
    /// A plane showing an image per language.
    /// </summary>
    public class HEOPlane : MonoBehaviour
    {
        public Texture textureInJP;
        public Texture textureInEN;
    }

    /// <summary>
    /// The world's background image.
    /// </summary>
    public class HEOBackgroundTexture : MonoBehaviour
    {
        public Texture texture;
    }

    /// <summary>
    /// The parts of a nameplate.
    /// </summary>
    public class HEONameplate : MonoBehaviour
    {
        public List<Nameplate> nameplate = new List<Nameplate>();
    }

    /// <summary>
    /// One part of a nameplate; type names its kind.
    /// </summary>
    [Serializable]
    public class Nameplate
    {
        public string type;
    }

    /// <summary>
    /// A nameplate part of type "image".
    /// </summary>
    [Serializable]
    public class NameplateImage : Nameplate
    {
        public Texture texture;
    }

    /// <summary>
    /// Actions run when the object is clicked.
    /// </summary>
    public class HEOActionTrigger : MonoBehaviour
    {
        public ActionTrigger actionTrigger = new ActionTrigger();
    }

    /// <summary>
    /// The actions of a trigger.
    /// </summary>
    [Serializable]
    public class ActionTrigger
    {
        public List<HEOAction> actions = new List<HEOAction>();
    }

    /// <summary>
    /// Actions run when a player enters or leaves the area.
    /// </summary>
    public class HEOAreacollider : MonoBehaviour
    {
        public Areacollider areacollider = new Areacollider();
    }

    /// <summary>
    /// The enter and leave actions of an area.
    /// </summary>
    [Serializable]
    public class Areacollider
    {
        public List<HEOAction> actions = new List<HEOAction>();
        public List<HEOAction> leaveactions = new List<HEOAction>();
    }

    /// <summary>
    /// One action; type names its kind.
    /// </summary>
    [Serializable]
    public class HEOAction
    {
        public string type;
    }

    /// <summary>
    /// An action of type "opencomicviewer": shows its pages.
    /// </summary>
    [Serializable]
    public class OpenComicViewer : HEOAction
    {
        public List<Texture> Textures = new List<Texture>();
    }

    /// <summary>
    /// An action of type "SetGenericWindowState": shows a window with an image.
    /// </summary>
    [Serializable]
    public class SetGenericWindowState : HEOAction
    {
        public Texture texture;
    }

    /// <summary>
    /// A sound of the world.
    /// </summary>
    public class HEOAudio : MonoBehaviour
    {
        /// <summary>
        /// Background music or a sound effect.
        /// </summary>
        public enum AudioType
        {
            BGM,
            SE,
        }

        public AudioClip audioClip;
        public AudioType audioType;
    }

    /// <summary>
    /// A video played in the world, from a clip or a URL.
    /// </summary>
    public class HEOVideoTrigger : MonoBehaviour
    {
        public bool isVideoClipAttachable = true;
        public VideoClip videoClip;
        public string videoURL;
        public VideoTrigger videoTrigger = new VideoTrigger();
    }

    /// <summary>
    /// The clips that replace a video's main clip.
    /// </summary>
    [Serializable]
    public class VideoTrigger
    {
        public List<VideoOverride> overrides = new List<VideoOverride>();
    }

    /// <summary>
    /// One replacing clip.
    /// </summary>
    [Serializable]
    public class VideoOverride
    {
        public VideoClip videoClip;
    }

    /// <summary>
    /// A click guide.
    /// </summary>
    public class HEOClickguide : MonoBehaviour
    {
    }

    /// <summary>
    /// A plane showing text.
    /// </summary>
    public class HEOTextPlane : MonoBehaviour
    {
    }

    /// <summary>
    /// A spawn spot.
    /// </summary>
    public class HEOSpot : MonoBehaviour
    {
    }

    /// <summary>
    /// An activity.
    /// </summary>
    public class HEOActivity : MonoBehaviour
    {
    }

    /// <summary>
    /// A camera.
    /// </summary>
    public class HEOCamera : MonoBehaviour
    {
    }
}
