/*
 * Static helpers used across the game: gizmo drawing, editor-only logging, pointer and screen
 * queries, null checks, JSON save and load under the project's data folder, turning transforms
 * toward targets, instantiation with pooling, and a delayed-action coroutine. The helpers keep no
 * state of their own. Each one reads Unity globals such as Gizmos, EventSystem.current, Screen,
 * Input or Time when it is called. SaveJSONData writes an array of one-property objects, and
 * LoadJSONData reads that same shape back by position.
 */
using System;
using LitJson;
using System.Text;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CustomTools
{
    public static class CTool
    {
        // useful for seeing if a 2d box collider is rotated correctly
        public static void DrawGizmosCube(Vector3 p_position, Vector3 p_scale, Quaternion p_rotation)
        {
            // The current gizmo matrix is saved and restored afterwards. Without the restore,
            // later gizmos in the same pass would inherit this box's transform.
            Matrix4x4 oldGizmoMatrix = Gizmos.matrix;
            Matrix4x4 boxMatrix = Matrix4x4.TRS(p_position, p_rotation, p_scale);
            // Composing position, rotation and scale onto the matrix turns the unit cube drawn at
            // the origin into the sized, rotated box.
            Gizmos.matrix *= boxMatrix;

            Gizmos.DrawCube(Vector3.zero, Vector3.one);

            Gizmos.matrix = oldGizmoMatrix;
        }

        #region Debug

        // logs only while running in the editor
        public static void DebugLog(object p_text)
        {
            if (Application.isEditor)
            {
                Debug.Log(p_text);
            }
        }
        /// <summary>
        /// The warning and error variants use the same editor-only gate, so builds print none of
        /// these messages.
        /// </summary>
        public static void DebugLogWarning(object p_text)
        {
            if (Application.isEditor)
            {
                Debug.LogWarning(p_text);
            }
        }
        public static void DebugLogError(object p_text)
        {
            if (Application.isEditor)
            {
                Debug.LogError(p_text);
            }
        }

        #endregion

        #region Touch

        public static bool IsPointerOverUIObject()
        {
            // Builds a pointer event at the current mouse position and asks every raycaster of the
            // current EventSystem for hits. Any hit at all counts as over UI. EventSystem.current
            // must exist.
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }

        public static float DeviceDiagonalSizeInInches()
        {
            // Pixels divided by dots per inch give physical inches. For example, 1080 by 1920 at
            // 480 dpi gives 2.25 and 4, so the diagonal is about 4.59.
            float screenWidth = Screen.width / Screen.dpi;
            float screenHeight = Screen.height / Screen.dpi;
            float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

            DebugLog("Getting device inches: " + diagonalInches);

            return diagonalInches;
        }

        public static bool IsAspectRatioWideScreen(Camera p_camera)
        {
            // The threshold of 1.5 is a 3:2 ratio. 16:9 (about 1.78) counts as widescreen and 4:3
            // (about 1.33) does not.
            return p_camera.aspect >= 1.5f;
        }

        #endregion

        #region Validations

        // this is to check if value is nullable
        public static bool IsNullable<T>(T p_obj)
        {
            if (p_obj == null)
            {
                return true;
            }

            // The check is on the static type T, not the runtime value. An int passed as object
            // therefore counts as nullable, while a plain int or struct returns false.
            Type type = typeof(T);

            if (!type.IsValueType)
            {
                return true;
            }

            if (Nullable.GetUnderlyingType(type) != null)
            {
                return true;
            }

            return false;
        }

        // nullable values are checked for null, enums count as null when negative
        public static bool IsNull<T>(T p_obj)
        {
            if (IsNullable(p_obj))
            {
                return p_obj == null;
            }
            else
            {
                if (p_obj.GetType().IsEnum)
                {
                    // The enum is unboxed as int, so -1 reports null and 0 or above reports not
                    // null.
                    int enumChecker = (int)(object)p_obj;
                    return enumChecker < 0;
                }
                // Any other non-nullable value, such as an int or a Vector3, logs an error in the
                // editor and is reported as null.
                DebugLogError("Value type is non-nullable!");
                return true;
            }
        }

        #endregion

        #region Data

        public static Dictionary<string, string> LoadJSONData(string p_dataPath, List<string> p_dataNameList)
        {
            // A missing file, empty text or a null parse result each return null rather than an
            // empty dictionary.
            string jsonFilePath = Application.dataPath + "/" + p_dataPath;
            Dictionary<string, string> retrievedDataStorage = new Dictionary<string, string>();

            if (!File.Exists(jsonFilePath))
            {
                DebugLogWarning("JSON file does not exist");
                return null;
            }

            string jsonText = File.ReadAllText(jsonFilePath);

            if (string.IsNullOrEmpty(jsonText))
            {
                return null;
            }

            JsonData retrievedData = JsonMapper.ToObject(jsonText);

            if (retrievedData == null)
            {
                return null;
            }

            // Element i of the array is read with the i-th name, so the names must follow the
            // saved order. For example, [{"hp":"3"},{"lv":"2"}] with names hp and lv maps hp to 3
            // and lv to 2. A repeated name makes Dictionary.Add throw.
            for (int i = 0; i < retrievedData.Count; i++)
            {
                retrievedDataStorage.Add(p_dataNameList[i], retrievedData[i][p_dataNameList[i]].ToString());
            }

            return retrievedDataStorage;
        }

        public static void SaveJSONData(string p_dataPath, Dictionary<string, object> p_data)
        {
            StringBuilder jsonFile = new StringBuilder();
            JsonWriter writer = new JsonWriter(jsonFile);

            writer.WriteArrayStart();
            for (int i = 0; i < p_data.Count; i++)
            {
                writer.WriteObjectStart();

                string keyName = p_data.ElementAt(i).Key;

                writer.WritePropertyName(keyName);
                // Every value is written as its ToString text, so numbers and bools come back from
                // LoadJSONData as strings.
                writer.Write(p_data[keyName].ToString());

                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();

            File.WriteAllText(Application.dataPath + "/" + p_dataPath, jsonFile.ToString());
        }

        #endregion

        #region Rotation

        public static Vector3 GetDirection(Transform p_targetOrigin, Transform p_targetToFace)
        {
            return p_targetToFace.position - p_targetOrigin.position;
        }

        public static void LookAtTarget2D(Transform p_targetToRotate, Transform p_targetToFace, float p_rotateSpeed, float p_offset = 0)
        {
            Vector3 targetDir = GetDirection(p_targetToRotate, p_targetToFace);
            // Atan2 gives the direction's angle from the +x axis; for example, (0,1) is 90
            // degrees. p_offset is subtracted for sprites drawn facing another axis. RotateTowards
            // caps the turn at p_rotateSpeed degrees per second about z.
            float angleToTarget = Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg - p_offset;
            p_targetToRotate.rotation = Quaternion.RotateTowards(p_targetToRotate.rotation, Quaternion.AngleAxis(angleToTarget, Vector3.forward), p_rotateSpeed * Time.deltaTime);
        }

        public static void LookAtTarget(Transform p_targetToRotate, Transform p_targetToFace, float p_rotateSpeed)
        {
            Vector3 targetDir = GetDirection(p_targetToRotate, p_targetToFace);
            // Vector3.RotateTowards steps in radians, so here p_rotateSpeed is radians per second,
            // unlike LookAtTarget2D. The 0 leaves the vector's length unchanged.
            Vector3 newDir = Vector3.RotateTowards(p_targetToRotate.forward, targetDir, p_rotateSpeed * Time.deltaTime, 0.0f);
            p_targetToRotate.rotation = Quaternion.LookRotation(newDir);
        }

        #endregion

        #region Instantiate

        public static GameObject InstantiateGameObject(GameObject p_gameObj = null, string p_name = null, Transform p_parent = null)
        {
            GameObject goInstantiated;
            goInstantiated = p_gameObj == null ? new GameObject() : UnityEngine.Object.Instantiate(p_gameObj);
            // Assigning transform.parent keeps the object's world position, not its local one.
            if (p_parent != null) { goInstantiated.transform.parent = p_parent; }
            // The name falls back to the prefab's name, which drops the (Clone) suffix that
            // Instantiate adds. With no prefab and no name, the new object keeps its default name.
            goInstantiated.name = p_name == null ? (p_gameObj == null ? goInstantiated.name : p_gameObj.name) : p_name;
            return goInstantiated;
        }

        public static List<T> GeneratePool<T>(GameObject p_gameObj, Transform p_parent, int p_maxPool)
        {
            List<T> poolList = new List<T>();
            // Creates p_maxPool inactive copies under p_parent; zero or less gives an empty list.
            // If a copy lacks component T, its entry is null.
            for (int i = 0; i < p_maxPool; i++)
            {
                GameObject go = InstantiateGameObject(p_gameObj, null, p_parent);
                go.SetActive(false);
                T script = go.GetComponent<T>();
                poolList.Add(script);
            }
            return poolList;
        }

        #endregion

        public static IEnumerator DelayActionCour(Action p_action, float p_delay)
        {
            // Must be run through StartCoroutine. The wait uses scaled time, and if the coroutine
            // is stopped before the delay ends, the action never runs.
            yield return new WaitForSeconds(p_delay);
            p_action();
        }
    }
}
