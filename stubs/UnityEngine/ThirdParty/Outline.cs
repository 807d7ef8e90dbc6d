// Stand-in for the outline effect asset's Outline component: only its enabled state matters here.
public class Outline : UnityEngine.MonoBehaviour { }
