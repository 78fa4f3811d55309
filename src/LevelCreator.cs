/*
 * Saves and rebuilds the placed objects of a level. SaveLevel collects the active children of each
 * object container, plus the player, into ObjInfo records and writes them and floorData through
 * FileIO under keys built from the level number. LoadLevel reads both back, clears the containers
 * and refills them with SetChildList. SetChildList reuses, instantiates or deactivates children,
 * then hands them to SetChildTransform, which copies the stored transforms onto them. The private
 * objType field is state shared between LoadLevel and SetChildTransform. ResetLevel, registered in
 * Awake, restores only the player from the records last loaded or saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pairs an enemy type with a list of scene objects, serialized so the pair can be edited in the
/// Inspector.
/// </summary>
[Serializable]
public class EnemyData
{
    public EnemyType enemyType;
    public List<GameObject> enemyList;
}

public class LevelCreator : MonoBehaviour
{
    /// <summary>
    /// Appended to the file keys, so level 3 reads and writes "LevelData3" and "FloorData3".
    /// LoadLevel overwrites it.
    /// </summary>
    public int level;
    public List<ObjInfo> objInfoList = new List<ObjInfo>();

    [HideInInspector]
    public Transform groundParent, enemyParent, doorParent, ladderParent, launcherParent, snakeParent, spiderParent, spikeParent, rotatingSpikeParent, batParent, checkParent;

    [HideInInspector]
    public GameObject groundPrefab, doorPrefab, ladderPrefab, checkPrefab, launcherPrefab, bulletPrefab, snakePrefab, spiderPrefab, spikePrefab, batPrefab, rotatingSpikePrefab;

    public GameObject playerObj;

    /// <summary>
    /// SetChildTransform reads this field instead of taking a parameter, so LoadLevel must set it
    /// before each SetChildList call. When it is empty, records are matched by tag. Otherwise they
    /// are matched by enemy type name.
    /// </summary>
    private string objType = string.Empty;
    public List<EnemyData> enemyData = new List<EnemyData>();

    [HideInInspector]
    public List<int> floorData; 

    /// <summary>
    /// Scratch list of the transforms to save. It is cleared at the start of both SaveLevel and
    /// LoadLevel.
    /// </summary>
    List<Transform> objList = new List<Transform>();

    public bool isTesting;

    void Awake()
    {
        // Registers ResetLevel as the reset handler, so a level reset moves only the player back
        // to its recorded start.
        EventManager.OnResetLevel = ResetLevel;
    }

    void AddChildToList(Transform parent)
    {
        // Iterating a Transform visits only its direct children. Inactive children are skipped, so
        // surplus objects that SetChildList deactivated are not written back into the save.
        foreach (Transform child in parent)
        {
            if (child != parent && child.gameObject.activeSelf)
                objList.Add(child);
        }
    }

    public void SaveLevel()
    {
        if (objInfoList == null)
        {
            objInfoList = new List<ObjInfo>();
        }

        objInfoList.Clear();
        objList.Clear();

        AddChildToList(groundParent);
        AddChildToList(launcherParent);
        AddChildToList(batParent);
        AddChildToList(snakeParent);
        AddChildToList(spiderParent);
        AddChildToList(spikeParent);
        AddChildToList(rotatingSpikeParent);
        AddChildToList(ladderParent);
        AddChildToList(checkParent);
        AddChildToList(doorParent);

        // LoadLevel and ResetLevel find the player only through a record tagged "Player", so this
        // object must carry that tag or a later load throws.
        objList.Add(playerObj.transform);

        foreach (Transform t in objList)
        {
            ObjInfo info = new ObjInfo();
            info.xPos = t.position.x;
            info.yPos = t.position.y;
            info.xScale = t.localScale.x;
            info.yScale = t.localScale.y;
            // Only the z Euler angle is kept, because objects are restored flat at z = 0 with
            // their x and y rotation reset.
            info.zRotation = t.localEulerAngles.z;
            info.name = t.name;
            info.tag = t.tag;

            // Only Enemy-tagged objects get a type and an id. Every other record keeps a null type
            // and id 0, so filtering by type on load matches enemies only.
            if (info.tag == "Enemy")
            {
                Enemy enemyScript = t.GetComponent<Enemy>();
                if (enemyScript != null)
                {
                    info.type = enemyScript.enemyType.ToString();
                    info.id = enemyScript.id;
                }
            }

            objInfoList.Add(info);
        }

        FileIO.Save<List<ObjInfo>>(objInfoList, "LevelData" + level, true);
        FileIO.Save<List<int>>(floorData, "FloorData" + level, true);
    }

    /// <summary>
    /// Leaves parent with exactly numOfChilds active children. Existing children are reactivated,
    /// missing ones are instantiated from the prefab, and surplus ones are deactivated. Example: 5
    /// children with numOfChilds 3 leaves children 3 and 4 inactive. 2 children with numOfChilds 4
    /// instantiates two more.
    /// </summary>
    void SetChildList(int numOfChilds, Transform parent, GameObject prefab)
    {
        List<Transform> childList = new List<Transform>();

        for (int i = 0; i < parent.childCount; i++)
        {
            childList.Add(parent.GetChild(i));
            parent.GetChild(i).gameObject.SetActive(true);
        }

        if (childList.Count < numOfChilds)
        {
            for (int i = childList.Count; i < numOfChilds; i++)
            {
                // Instantiated at the origin. SetChildTransform sets the real position afterwards.
                GameObject tempObj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                childList.Add(tempObj.transform);
                tempObj.transform.parent = parent;
            }
        }
        else
        {
            for (int i = numOfChilds; i < childList.Count; i++)
            {
                childList[i].gameObject.SetActive(false);
            }
        }

        // This fills only the first infos.Length children, so numOfChilds must equal the count
        // that SetChildTransform filters; a larger count leaves unpositioned active children.
        SetChildTransform(childList, prefab.tag);
    }

    /// <summary>
    /// Copies the i-th matching record onto the i-th child, so the record order in the file decides
    /// which reused child receives which placement.
    /// </summary>
    void SetChildTransform(List<Transform> childList, string tag)
    {
        ObjInfo[] infos = null;

        // Example: with objType "Spider", this selects records whose type is "Spider", whatever
        // the tag passed in.
        if (string.IsNullOrEmpty(objType))
            infos = objInfoList.Where(t => t.tag == tag).ToArray();
        else
            infos = objInfoList.Where(t => t.type == objType).ToArray();


        for (int i = 0; i < infos.Length; i++)
        {
            childList[i].name = infos[i].name;
            childList[i].position = new Vector3(infos[i].xPos, infos[i].yPos, 0);
            // The z scale is copied from xScale because only the x and y scale were stored.
            childList[i].localScale = new Vector3(infos[i].xScale, infos[i].yScale, infos[i].xScale);
            childList[i].localRotation = Quaternion.Euler(0, 0, infos[i].zRotation);

            switch (tag)
            {
                case "Enemy":
                    {
                        SetEnemyLayer(infos[i].type, childList[i].gameObject);


                        // Every enemy prefab must carry an Enemy component. Otherwise GetComponent
                        // returns null and this line throws.
                        childList[i].GetComponent<Enemy>().id = infos[i].id;
                    }
                    break;
                case "Ladder":
                    {
                        childList[i].gameObject.layer = 11;
                    }
                    break;
                case "Ground":
                    {
                        childList[i].gameObject.layer = 10;
                        // Turning the object off and on again runs its OnDisable and OnEnable
                        // after its layer and transform have changed.
                        childList[i].gameObject.SetActive(false);
                        childList[i].gameObject.SetActive(true);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Puts every enemy on layer 8, except the Bat and RotatingSpike types, which go on layer 9.
    /// Any other type, including null, stays on 8.
    /// </summary>
    public void SetEnemyLayer(string type, GameObject target)
    {
        target.layer = 8;
        switch (type)
        {
            case "Bat":
                {
                    target.layer = 9;
                }
                break;
            case "RotatingSpike":
                {
                    target.layer = 9;
                }
                break;
        }
    }

    /// <summary>
    /// Both files must exist for this level. The player record is read last, after every container
    /// has been rebuilt.
    /// </summary>
    public void LoadLevel(int level)
    {
        this.level = level;
        objInfoList = FileIO.Load<List<ObjInfo>>("LevelData" + level, true);
        floorData = FileIO.Load<List<int>>("FloorData" + level, true);

        objList.Clear();

        //destroy all tag
        MyTools.DestroyChildren(groundParent);
        MyTools.DestroyChildren(doorParent);
        MyTools.DestroyChildren(ladderParent);
        MyTools.DestroyChildren(checkParent);
        MyTools.DestroyChildren(batParent);
        MyTools.DestroyChildren(launcherParent);
        MyTools.DestroyChildren(rotatingSpikeParent);
        MyTools.DestroyChildren(snakeParent);
        MyTools.DestroyChildren(spiderParent);
        MyTools.DestroyChildren(spikeParent);
        // Cleared before the tag-matched containers so SetChildTransform filters them by tag. Each
        // enemy call below sets it to a type name first.
        objType = string.Empty;

        SetChildList(objInfoList.Where(t => t.tag == "Ground").Count(), groundParent, groundPrefab);
        SetChildList(objInfoList.Where(t => t.tag == "Door").Count(), doorParent, doorPrefab);
        SetChildList(objInfoList.Where(t => t.tag == "Ladder").Count(), ladderParent, ladderPrefab);
        SetChildList(objInfoList.Where(t => t.tag == "CheckPoint").Count(), checkParent, checkPrefab);

        // In testing mode, no enemies are rebuilt from the records.
        if (!isTesting)
        {
            objType = EnemyType.Bat.ToString();
            SetChildList(objInfoList.Where(t => t.type == objType).Count(), batParent, batPrefab);
            objType = EnemyType.BulletLauncher.ToString();
            SetChildList(objInfoList.Where(t => t.type == objType).Count(), launcherParent, launcherPrefab);
            objType = EnemyType.RotatingSpike.ToString();
            SetChildList(objInfoList.Where(t => t.type == objType).Count(), rotatingSpikeParent, rotatingSpikePrefab);
            objType = EnemyType.Snake.ToString();
            SetChildList(objInfoList.Where(t => t.type == objType).Count(), snakeParent, snakePrefab);
            objType = EnemyType.Spider.ToString();
            SetChildList(objInfoList.Where(t => t.type == objType).Count(), spiderParent, spiderPrefab);
            objType = EnemyType.Spike.ToString();
            SetChildList(objInfoList.Where(t => t.type == objType).Count(), spikeParent, spikePrefab);
        }

        // First throws InvalidOperationException when no record is tagged "Player".
        ObjInfo playerInfo = objInfoList.First(t => t.tag == "Player");
        playerObj.SetActive(true);
        playerObj.transform.position    = new Vector3(playerInfo.xPos, playerInfo.yPos, 0);
        playerObj.transform.localScale  = new Vector3(playerInfo.xScale, playerInfo.yScale, playerInfo.xScale);
    }

    /// <summary>
    /// Uses objInfoList from the last LoadLevel or SaveLevel. Position and scale are reset,
    /// rotation and every other object are left alone.
    /// </summary>
    public void ResetLevel()
    {
        ObjInfo playerInfo = objInfoList.First(t => t.tag == "Player");
        playerObj.SetActive(true);
        playerObj.transform.position    = new Vector3(playerInfo.xPos, playerInfo.yPos, 0);
        playerObj.transform.localScale  = new Vector3(playerInfo.xScale, playerInfo.yScale, playerInfo.xScale);
    }

    /// <summary>
    /// Counts the children first, then always destroys child 0. DestroyImmediate removes it from
    /// the hierarchy at once, so the next child moves to index 0. With 3 children, index 0 is
    /// destroyed three times.
    /// </summary>
    void DeleteChild(Transform parent)
    {
        int currentCount = parent.childCount;
        for (int i = 0; i < currentCount; i++)
        {
            DestroyImmediate(parent.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Removes every container's children at once but leaves objInfoList and the saved files
    /// untouched. The player is hidden by shrinking its scale to zero, and LoadLevel later restores
    /// that scale.
    /// </summary>
    public void DeleteLevel()
    {
        DeleteChild(groundParent);
        DeleteChild(doorParent);
        DeleteChild(launcherParent);
        DeleteChild(batParent);
        DeleteChild(spikeParent);
        DeleteChild(spiderParent);
        DeleteChild(rotatingSpikeParent);
        DeleteChild(snakeParent);
        DeleteChild(ladderParent);
        DeleteChild(checkParent);
        playerObj.transform.localScale = Vector3.zero;
    }
}
