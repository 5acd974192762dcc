/// <summary>
/// Which root-motion components are computed: Z translation, XZ translation, or translation with
/// rotation.
/// </summary>
public enum RootMotionComputationMode {
   ZTranslation,
   XZTranslation,
   TranslationAndRotation
}
