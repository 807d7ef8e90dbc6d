/*
 * Declares an empty component with no fields or behavior.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagerBackupOldVersion : MonoBehaviour
{
}
