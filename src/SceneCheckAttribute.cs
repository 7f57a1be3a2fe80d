using System;
using UnityEngine;

namespace ALVERIX.VketCloudSDK.DebugLog
{
    /// <summary>
    /// A custom attribute used to mark classes intended for scene validation checks.
    /// This attribute allows for easy identification and categorization of classes responsible for verifying the correctness of a Unity scene setup.
    /// </summary>
    /// <remarks>
    /// The <see cref="SceneCheckAttribute"/> can be applied to any class to signal that the class is part of the scene validation process.
    /// Marked classes are found through the editor's type cache and instantiated to run their checks.
    ///
    /// Usage:
    /// 1. Apply the <see cref="SceneCheckAttribute"/> to a class to indicate it as a scene validation check.
    /// 2. Implement the validation logic inside the class.
    /// 3. Use reflection or similar techniques to identify and invoke these marked classes as part of the scene validation process.
    ///
    /// The <see cref="SceneCheckAttribute"/> helps streamline the process of organizing and executing various validation routines within a Unity project, making it easier to manage and scale scene checks as needed.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    sealed class SceneCheckAttribute : Attribute { }
}
