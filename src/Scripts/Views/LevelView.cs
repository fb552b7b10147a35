/*
 * Streams a level's objects into the scene as a moving entity advances along x. Initialize builds
 * the collections and, for a nonzero level id, has PrepareLevel read the level text into an
 * ordered object list, create per-name pools and record checkpoints, then may spawn the nightmare.
 * FixedUpdate then calls UpdateLevelStream each physics step, activating objects whose x falls
 * within margin ahead of the current position. Each object is taken from its pool when one is
 * queued, otherwise freshly cloned, and instances with an ElementController re-enter their queue
 * through OnLevelElementReleased. Initialize must run before FixedUpdate, since it creates the
 * collections.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using Branono;

public class LevelView : EventView
{
    private const string NAME_CHECKPOINT = "Checkpoint";
    private const string PREFAB_NIGHTMARE = "Nightmare";
    
    [Inject]
    public ILevelData LevelData { get; set; }

    [Inject]
    public IMovable Movable { get; set; }

    [Inject]
    public INightmareData NightmareData { get; set; }

    private NightmareController nightmareController;
    private Dictionary<string, GameObject> prefabs;
    private List<Vector2> checkpoints;
    
    /// <summary>
    /// Lookahead in world units: at position 100, objects with x below 150 get created.
    /// </summary>
    private float margin = 50;
    /// <summary>
    /// Queues of inactive instances keyed by prefab name; CreateObject indexes it directly, relying
    /// on PrepareLevel having added a queue for every name in objects.
    /// </summary>
    private Dictionary<string, Queue<GameObject>> pool;
    private List<LevelObject> objects;
    /// <summary>
    /// Index of the next object in objects not yet created; it only increases.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// X of the most recently created object, written only by UpdateLevelStream.
    /// </summary>
    private float nextObject;

    private GameObject environments;
    private GameObject obstacles;
    private GameObject tiles;

    public void Initialize()
    {
        pool = new Dictionary<string, Queue<GameObject>>();
        objects = new List<LevelObject>();
        prefabs = new Dictionary<string, GameObject>();
        checkpoints = new List<Vector2>();

        environments = GameObject.Find("Environments");
        obstacles = GameObject.Find("Obstacles");
        tiles = GameObject.Find("Tiles");

        // A level id of 0 skips loading and the nightmare, so objects stays empty and streaming
        // creates nothing.
        if (LevelData.LevelConfig.Id != 0)
        {
            PrepareLevel(LevelData.LevelConfig.Name);
            LoadNightmare();
        }
        // Creates the objects with x below margin before the first FixedUpdate runs.
        UpdateLevelStream(0);
		
        // The tracked event number is 45000 plus the level id, so level 3 sends 45003.
        Branono.ServiceLocator.Instance.Insights.TrackEvent(45000 + LevelData.LevelConfig.Id);
    }

    void FixedUpdate()
    {
        UpdateLevelStream(Movable.Position.x);
    }

    private void LoadNightmare()
    {
        if (LevelData.HasNightmare)
        {
            GameObject nightmare = ClonePrefab(PREFAB_NIGHTMARE, Vector2.zero);
            // The NightmareController sits on the first child of the clone, not on its root.
            nightmareController = nightmare.transform.GetChild(0).GetComponent<NightmareController>();

            // Without filled data the controller keeps the prefab's own lives and timer.
            if (NightmareData.IsFilled)
            {
                nightmareController.maxLives = NightmareData.PlayerLives;
                nightmareController.currentLives = NightmareData.PlayerLives;
                nightmareController.timer = NightmareData.Duration;
            }

            nightmare.SetActive(true);
        }
    }

    private void UpdateLevelStream(float position)
    {
        // Stops at the first object beyond position + margin, so it depends on objects being in
        // ascending x. With objects at x 20, 60, 120 and position 30, the first two are created
        // and currentIndex ends at 2.
        while(currentIndex < objects.Count && position + margin > objects[currentIndex].Position.x)
        {
            CreateObject(objects[currentIndex]);
            nextObject = objects[currentIndex].Position.x;
            currentIndex++;
        }
    }

    private void CreateObject(LevelObject obj)
    {
        GameObject obstacle;
        if (pool[obj.Name].Count > 0)
        {
            obstacle = pool[obj.Name].Dequeue();
            ElementController controller = obstacle.GetComponent<ElementController>();
            if (controller != null)
            {
                // Pooled elements are repositioned through their controller rather than by setting
                // the transform directly.
                controller.UpdateBasePosition(obj.Position);
            }
            else
            {
                obstacle.transform.position = obj.Position;
            }
        }
        else
        {
            // An empty queue means a new clone; once released it joins the queue, so a pool can
            // grow past its initial size.
            obstacle = ClonePrefab(obj.Name, obj.Position);
        }

        obstacle.SetActive(true);
    }

    private GameObject ClonePrefab(string prefabName, Vector2 position)
    {
        return ClonePrefab(GetPrefab(prefabName), position);
    }

    private GameObject ClonePrefab(GameObject prefab, Vector2 position)
    {
        GameObject go = (GameObject) Instantiate(prefab, position, Quaternion.identity);
        // Clones start inactive; CreateObject or LoadNightmare activates them.
        go.SetActive(false);
        
        // Launcher and Environment both go under Environments; any other tag leaves the clone
        // without a parent.
        switch (prefab.tag)
        {
            //Launchers
            case "Launcher":
            case "Environment":
                go.transform.parent = environments.transform;
                break;

            //Obstacles
            case "Obstacle":
                go.transform.parent = obstacles.transform;
                break;

            case "Tile":
                go.transform.parent = tiles.transform;
                break;
        }

        ElementController controller = go.GetComponent<ElementController>();
        if (controller != null)
        {
            controller.PrefabName = prefab.name;
            // This subscription is what returns a released instance to its queue for reuse.
            controller.OnElementReleased += OnLevelElementReleased;
        }

        return go;
    }

    private void OnLevelElementReleased(ElementController controller)
    {
        // The queue is chosen by the PrefabName stored when the instance was cloned.
        pool[controller.PrefabName].Enqueue(controller.gameObject);
    }

    private void PrepareLevel(string name)
    {
        TextAsset txtAsset = Resources.Load<TextAsset>("GameDatas/Levels/" + name);
        if (txtAsset != null)
        {
            LevelFile file = new LevelFile();
            file.Parse(txtAsset.text);

            foreach (LevelObject obj in file)
            {
                objects.Add(obj);

                // The first occurrence of a name creates its queue; only Obstacle-tagged prefabs
                // are filled ahead of time, with the controller's poolSize or 5 instances.
                if (!pool.ContainsKey(obj.Name))
                {
                    pool[obj.Name] = new Queue<GameObject>();

                    GameObject prefab = GetPrefab(obj.Name);
                    ElementController controller = prefab.GetComponent<ElementController>();
                    
                    //Initialize pool
                    if (prefab.tag == "Obstacle")
                    {
                        int count = controller != null ? controller.poolSize : 5;
                        for (int i = 0; i < count; i++)
                        {
                            GameObject go = ClonePrefab(prefab, Vector2.zero);
                            if (go != null)
                            {
                                pool[obj.Name].Enqueue(go);
                            }
                        }

                        Debug.Log("Initialized pool for object " + obj.Name + " with " + count + " instances");
                    }
                }

                //Check name
                if (obj.Name.Contains(NAME_CHECKPOINT))
                {
                    // Any name containing the checkpoint text records its position, in file order.
                    checkpoints.Add(new Vector2(obj.Position.x, obj.Position.y));
                }
            }
        }
    }

    /// <summary>
    /// Instantiates every object in the file at once, active, at its final position, with no
    /// pooling.
    /// </summary>
    private void LoadLevel(string name)
    {
        TextAsset txtAsset = Resources.Load<TextAsset>("GameDatas/Levels/" + name);
        if (txtAsset != null)
        {
            LevelFile file = new LevelFile();
            file.Parse(txtAsset.text);

            foreach(LevelObject obj in file)
            {
                GameObject prefab = GetPrefab(obj.Name);
                GameObject go = (GameObject)Instantiate(prefab, new Vector3(obj.Position.x, obj.Position.y, 0), Quaternion.identity);
                
                switch (prefab.tag)
                {
                    //Launchers
                    case "Launcher":
                    case "Environment":
                        go.transform.parent = environments.transform;
                        break;

                    //Obstacles
                    case "Obstacle":
                        go.transform.parent = obstacles.transform;
                        break;

                    case "Tile":
                        go.transform.parent = tiles.transform;
                        break;
                }

                //Check name
                if (obj.Name.Contains(NAME_CHECKPOINT))
                {
                    checkpoints.Add(new Vector2(obj.Position.x, obj.Position.y));
                }
            }
        }
    }

    private GameObject GetPrefab(string name)
    {
        if (!prefabs.ContainsKey(name))
        {
            // Each name is loaded from Resources once and cached for later lookups.
            prefabs[name] = (GameObject)Resources.Load("Prefabs/" + name);
        }

        return prefabs[name];
    }

    public Vector2 GetNextCheckpoint(float x)
    {
        // Returns the first checkpoint in file order with x strictly greater than the argument:
        // with checkpoints at x 10 and 40, an argument of 10 returns the one at 40; with none
        // ahead it returns the zero vector.
        if(checkpoints.Count > 0)
        {
            for(int i = 0; i < checkpoints.Count; i++)
            {
               if(checkpoints[i].x > x)
                {
                    return checkpoints[i];
                }
            }
        }
        return Vector2.zero;
    }

    public void Clear()
    {
    }
}
