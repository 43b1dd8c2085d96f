/*
 * Each left click advances a counter through 0, 1, 2; index 0 loads build scene 0 asynchronously,
 * replacing the loaded scenes, while 1 and 2 first destroy one object tagged Stage, then load that
 * build index additively.
 */
using UnityEngine;

public class SceneLoaderTest : MonoBehaviour {
    [SerializeField]
    private static string main_UI = "main_UI";
    private static string stage_00 = "Stage_000";
    private static string stage_01 = "Stage_001";


    private static string Tag = "Stage";

    private const int max = 3;
    private int index = 0;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // アクセプトを信用してクリックしたタイミングでやる
        if (Input.GetMouseButtonDown(0))
        {
            index++;

            // With max at 3, clicks give 1, 2, 0, 1 and so on, so the first click never reaches 0.
            if ( index >= max ) {
                index = 0;
            }

            if (index == 0)
            {
                Application.LoadLevelAsync(index);
            }
            else
            {
                // 既に存在していたらDeleteする
                GameObject delObj = GameObject.FindWithTag(Tag);
                if (delObj != null)
                {
                    GameObject.DestroyImmediate(delObj);
                }

                Application.LoadLevelAdditiveAsync(index);
            }
        }
	}
}
