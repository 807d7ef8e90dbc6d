using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using ECM.Components;

public class GameManagerBackupOldVersion : MonoBehaviour
{
}
