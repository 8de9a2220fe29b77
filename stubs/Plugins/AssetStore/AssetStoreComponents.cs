// Stand-ins for two asset-store components: a minimap that follows a target and a vintage TV camera
// filter. They carry only the members the game sets; nothing is drawn.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class CameraFilterPack_TV_Vintage : MonoBehaviour
{
}
