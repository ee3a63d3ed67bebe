// Stands in for Unity's image-effect scripts that gameTimer switches on and off; they render, so here they are empty.
using UnityEngine;

public class MotionBlur : MonoBehaviour {}

public class GlowEffect : MonoBehaviour {}
