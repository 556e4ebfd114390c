/*
 * Schedules and spawns the vehicles of a scene: trains, cars and planes on their waypoint routes
 * and, in scene 3, a stream of boxes. Each planned trip is a TransportRound that holds its start
 * time, route index, spawned object and started/finished flags. The Fill methods queue rounds.
 * Once updates is set, Update checks trains, then cars, then boxes each frame and spawns due
 * rounds through the TransportFactory. Each spawn gets a callback that marks its round finished
 * and destroys the object, and the Check methods then drop finished rounds and refill. Which
 * vehicles appear depends on Application.loadedLevel, which each Fill method tests for itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Dispatcher : MonoBehaviour
{
    /// <summary>
    /// One scheduled trip of a vehicle of type T. raceStartTime is compared with
    /// Time.realtimeSinceStartup; go and the behaviour stay null until the vehicle is spawned, and
    /// finished is set by the vehicle's end-of-move callback.
    /// </summary>
    class TransportRound<T>
    {
        public TransportRound(int wayPRootNum, float raceStart)
        {
            raceStartTime = raceStart;
            waypointRootNumber = wayPRootNum;
        }
        public float raceStartTime;
        private T behaviour;
        public T GetBehaviour()
        {
            return behaviour;
        }
        public void SetBehaviour(T b)
        {
            behaviour = b;
        }

        /// <summary>
        /// Index into the route arrays; the constructor always overwrites this default, and car
        /// rounds are built with -1 until a route is picked at spawn time.
        /// </summary>
        public int waypointRootNumber = -1;
        public GameObject go;
        public bool started = false;
        public bool finished = false;
    }

    /// <summary>
    /// Counts frames in which cars were removed, outside scene 1; at 6 it wraps to 0 and the car
    /// list is refilled.
    /// </summary>
    private int autoRemoveNumber;
    /// <summary>
    /// Next car route to try, cycling 0 to 5; it only advances after a successful spawn.
    /// </summary>
    private int autoNumber;
    /// <summary>
    /// Update does nothing until this is true.
    /// </summary>
    public bool updates = false;
    public TransportFactory factory;
    /// <summary>
    /// Route for the next queued train, alternating between 0 and 1.
    /// </summary>
    private int trainWaypointRootNumber;
    
    /// <summary>
    /// Indexed by waypointRootNumber 0 or 1, so at least two roots are needed.
    /// </summary>
    public GameObject[] trainWaypointRoots;
    /// <summary>
    /// FillPlaneRound reads the first three entries.
    /// </summary>
    public GameObject[] boingWaypointRoots;
    /// <summary>
    /// Indexed by autoNumber 0 to 5, so six roots are needed.
    /// </summary>
    public GameObject[] autoWaypointRoots;
    public GameObject boxWaypointRoot;
    
    private Bezier boxWay;
    private GameObject[] boxWPS;
    private GameObject lastSpawnedBox;
    
    /// <summary>
    /// Seconds: the gap between car start times in scene 2, and also the minimum wait between two
    /// car spawns.
    /// </summary>
    private float autoInitInterval = 4;
    /// <summary>
    /// Negative means a car may spawn now; it starts at -1 so the first car is not delayed.
    /// </summary>
    private float autoInitCounter = -1;
    
    public Bezier[] boxFinishPoints;
    
    private Queue<TransportRound<Train>> trainQueue;
    private Queue<TransportRound<Boing>> boingQueue;
    private List<TransportRound<Auto>> autoList;
    private Queue<TransportRound<Box>> boxQueue;

    private bool trainIsRunOrPrepare = false;
    private bool generated;

    private float trainStartInterval = 30f;
    private float autoStartInterval = 15;
    private float boxStartInterval = 10;
    /// <summary>
    /// Distance the last box must travel from the first box control point before the next box
    /// spawns.
    /// </summary>
    private float boxStartIntervalDistance = 30;

    private int trainRoundMin = 1;
    /// <summary>
    /// Number of car rounds FillAutoRound keeps in the list.
    /// </summary>
    private int autoRoundMin = 6;
    private int boxRoundMin = 10;

    private void RoundBox(bool b)
    {
        if (boxQueue != null && boxQueue.Count>0)
        {
            foreach (TransportRound<Box> transportRound in boxQueue)
            {
                if (transportRound.go!=null)
                {
                    transportRound.go.SetActive(b);
                }
            }
        }
    }

    private  void RoundAuto(bool b)
    {
        if (autoList  != null && autoList.Count>0)
        {
            foreach (TransportRound<Auto> transportRound in autoList)
            {
                if (transportRound.go!=null)
                {
                    transportRound.go.SetActive(b);
                }
            }
        }
    }

    private  void RoundTrain(bool b)
    {
        if (trainQueue!= null && trainQueue.Count > 0)
        {
            foreach (TransportRound<Train> transportRound in trainQueue)
            {
                if (transportRound.go!=null)
                {
                    transportRound.go.SetActive(b);
                }
            }
        }
    }

    private  void RoundBoing(bool b)
    {
        if (boingQueue!= null && boingQueue.Count > 0)
        {
            foreach (TransportRound<Boing> transportRound in boingQueue)
            {
                if (transportRound.go!=null)
                {
                    transportRound.go.SetActive(b);
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides every spawned vehicle still tracked, then resets the factory's train, car and
    /// plane counters so naming and plane prefab picks start from the first again.
    /// </summary>
    public void Queue(bool b)
    {
        RoundTrain(b);
        RoundAuto(b);
        RoundBoing(b);
        RoundBox(b);
        factory.ResetCounters();
    }

    /// <summary>
    /// Scene 1 only: replaces the whole train queue with one round starting deltaFromNow seconds
    /// later on the current route, then flips the route, so successive trains alternate between
    /// roots 0 and 1.
    /// </summary>
    public void FillTrainRound( float deltaFromNow)
    {
        if (Application.loadedLevel == 1)
        {
            trainQueue = new Queue<TransportRound<Train>>(0);
            TransportRound<Train> transportRound = new TransportRound<Train>(trainWaypointRootNumber, 
                Time.realtimeSinceStartup + deltaFromNow);
            if (trainWaypointRootNumber == 0)
            {
                trainWaypointRootNumber = 1;
            }
            else
            {
                trainWaypointRootNumber = 0;
            }
            trainQueue.Enqueue(transportRound);
        }
    }

    /// <summary>
    /// Tops the car list up to autoRoundMin rounds, except in scenes 3 and 4. In scene 2 the first
    /// round starts now and the rest follow every autoInitInterval seconds; elsewhere they start
    /// after deltaFromNow and follow every autoStartInterval. Example: scene 1, empty list, delta 7
    /// gives six rounds at now+7, +22, +37, +52, +67 and +82 seconds.
    /// </summary>
    public void FillAutoRound(float deltaFromNow)
    {
        if (Application.loadedLevel != 4 && Application.loadedLevel != 3)
        {
            if (autoList == null)
            {
                autoList = new List<TransportRound<Auto>>(0);
            }
            // Zero or negative when the list is already full, and then the loop adds nothing.
            int countNeed = autoRoundMin - autoList.Count;
            Debug.Log("roundauto " + countNeed);
            float raceStartPosition = Time.realtimeSinceStartup;
            if (Application.loadedLevel != 2)
            {
                raceStartPosition += deltaFromNow;
            }
            for (int i = 0; i < countNeed; i++)
            {
                TransportRound<Auto> transportRound = new TransportRound<Auto>(-1, raceStartPosition);
                autoList.Add(transportRound);
                if (Application.loadedLevel != 2)
                {
                    raceStartPosition += autoStartInterval;
                }
                else
                {
                    raceStartPosition += autoInitInterval;
                }
            }
        }
    }

    /// <summary>
    /// Spawns a box at the box root, stores it in the round and starts it along the root's numbered
    /// children toward boxFinishPoints; its callback marks the round finished and destroys the box.
    /// The box is remembered as lastSpawnedBox for the spacing check.
    /// </summary>
    private void CreateBox(TransportRound<Box> cachedTR)
    {
        GameObject wayPRoot = boxWaypointRoot;
        Box box = factory.CreateBox(wayPRoot);
        cachedTR.go = box.gameObject;
        cachedTR.SetBehaviour(box);
        GameObject boxObject = cachedTR.GetBehaviour().gameObject;
        GameObject[] boxWaypoints = ExtractLevelDownGameObjects(wayPRoot);

        cachedTR.GetBehaviour().StartMove(() =>
        {
            cachedTR.finished = true;
            DestroyGO(boxObject);
        }, boxWaypoints, boxFinishPoints);
        lastSpawnedBox = boxObject;
    }

    /// <summary>
    /// Scene 3 only. An empty queue gets a box at once; otherwise a new box spawns only once the
    /// latest one is at least boxStartIntervalDistance from the first control point of boxWay,
    /// which Start must have built. Example: a box 31 units away triggers the next spawn, one at 29
    /// units does not.
    /// </summary>
    public void FillBoxRound()
    {
        if (Application.loadedLevel == 3)
        {
            if (boxQueue==null)
            {
                boxQueue = new Queue<TransportRound<Box>>(0);
            }
            if (boxQueue.Count == 0)
            {
                TransportRound<Box> transportRound = new TransportRound<Box>(0, Time.realtimeSinceStartup);
                Debug.Log("enqueue new box " + Time.realtimeSinceStartup);
                CreateBox(transportRound);
                boxQueue.Enqueue(transportRound);
            }
            else
            {
                if (lastSpawnedBox!=null)
                {
                    Vector3 lastPos = lastSpawnedBox.transform.position;
                    Vector3 startPos = boxWay.controlPoints[0].transform.position;
                    float distance = Vector3.Distance(startPos, lastPos);
                    if (distance>=boxStartIntervalDistance)
                    {
                        TransportRound<Box> transportRound = new TransportRound<Box>(0, Time.realtimeSinceStartup);

                        CreateBox(transportRound);
                        boxQueue.Enqueue(transportRound);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scene 1 only: replaces the plane queue with three planes, plane i on boingWaypointRoots[i],
    /// and starts each moving immediately; the flag passed to StartMove is true only for the middle
    /// plane.
    /// </summary>
    public void FillPlaneRound(float deltaFromNow)
    {
        if (Application.loadedLevel == 1)
        {
            boingQueue = new Queue<TransportRound<Boing>>(0);

            int countOfTrips = 3;
            float raceStartPosition = Time.realtimeSinceStartup + deltaFromNow;
            for (int i = 0; i < countOfTrips; i++)
            {
                TransportRound<Boing> transportRound = new TransportRound<Boing>(i, raceStartPosition);
                GameObject wayPRoot = boingWaypointRoots[i];
                Boing boing = factory.CreateBoing(wayPRoot);
                transportRound.SetBehaviour(boing);
                transportRound.go = boing.gameObject;
                GameObject[] waypoints = ExtractLevelDownGameObjects(wayPRoot);
                transportRound.GetBehaviour().StartMove(waypoints, i == 1);
                boingQueue.Enqueue(transportRound);
            }
        }
    }

    /// <summary>
    /// Returns the first element with the given name, or logs an error and returns null.
    /// </summary>
    private GameObject GetGOByname(GameObject[] array, string name)
    {
        foreach (GameObject go in array)
        {
            if (go.name == name)
            {
                return go;
            }
        }
        Debug.LogError("Cant find "+name + " :Dispatcher");
        return null;
    }

    /// <summary>
    /// Collects the children of root named "1", "2", ... up to its child count, in numeric order
    /// rather than sibling order; a missing name is logged and skipped, so the result can be
    /// shorter. Example: children named 1, 3 and 2 give [1, 2, 3]; children named 1, 2 and 4 give
    /// [1, 2].
    /// </summary>
    private GameObject[] ExtractLevelDownGameObjects(GameObject root)
    {
        List<GameObject> waypoints = new List<GameObject>(0);
        for (int i = 1; i <= root.transform.childCount; i++)
        {
            Transform transform1 = root.transform.Find(i.ToString());
            if (transform1 != null)
            {
                waypoints.Add(transform1.gameObject);
            }
            else
            {
                Debug.Log("cant find child transform name " + i + " on " + root.gameObject.name);
            }
        }
        return waypoints.ToArray();
    }

    void Update()
    {
        if (updates)
        {
            ProcessQueue();
        }
    }

    /// <summary>
    /// Trains, then cars, then boxes, each checked once per frame.
    /// </summary>
    protected void ProcessQueue()
    {
        CheckTrainStatus();
        CheckAutoStatus();
        CheckBoxStatus();

    }

    private void DestroyGO(GameObject gam)
    {
        Destroy(gam);
    }

    /// <summary>
    /// Only the head box is tested, so boxes leave the queue in spawn order. Peek needs a non-empty
    /// queue; FillBoxRound refills an empty queue in the same call, which keeps it non-empty
    /// between frames in scene 3.
    /// </summary>
    private void CheckBoxStatus()
    {
        if (boxQueue != null)
        {
            bool removeNeed = boxQueue.Peek().finished;
            if (removeNeed)
            {
                boxQueue.Dequeue();
            }
            FillBoxRound();
        }
    }

    /// <summary>
    /// Spawns at most one train per frame: the first round that is due and not yet spawned, and
    /// only while no train is running or preparing. When the head round is finished it is dequeued,
    /// the flag is cleared if the queue is then empty, and FillTrainRound queues the next train
    /// trainStartInterval seconds later on the other route.
    /// </summary>
    private void CheckTrainStatus()
    {
        if (trainQueue != null)
        {
            foreach (TransportRound<Train> transportRound in trainQueue)
            {
                if (Time.realtimeSinceStartup >= transportRound.raceStartTime
                    && transportRound.GetBehaviour() == null && trainIsRunOrPrepare == false)
                {
                    // Blocks further train spawns until the finished train is dequeued.
                    trainIsRunOrPrepare = true;
                    TransportRound<Train> cachedTR = transportRound;


                    GameObject wayPRoot = trainWaypointRoots[cachedTR.waypointRootNumber];
                    Train train = factory.CreateTrain(wayPRoot);
                    transportRound.go = train.gameObject;
                    cachedTR.SetBehaviour(train);
                    GameObject trainObject = cachedTR.GetBehaviour().gameObject;
                    GameObject[] trainWaypoints = ExtractLevelDownGameObjects(wayPRoot);

                    // The callback captures cachedTR and the train's GameObject, so it marks and
                    // destroys this round's train.
                    cachedTR.GetBehaviour().StartMove(() =>
                    {
                        cachedTR.finished = true;
                        DestroyGO(trainObject);
                    }, cachedTR.waypointRootNumber, trainWaypoints);
                    break;
                }
            }
            // Peek relies on the queue holding a round; FillTrainRound always replaces it with a
            // one-round queue.
            bool removeNeed = trainQueue.Peek().finished;

            if (removeNeed)
            {
                trainQueue.Dequeue();
                if (trainQueue.Count == 0)
                {
                    Debug.Log("---------------------deuque train count  = 0 ");
                    trainIsRunOrPrepare = false;
                }
                FillTrainRound(trainStartInterval);
            }
        }
    }

    /// <summary>
    /// In scene 3 the box path is built first, because FillBoxRound reads boxWay.controlPoints[0].
    /// Rounds are then queued with start delays of 7 s for cars, 3 s for the train and 10 s for
    /// planes; each Fill method checks the scene itself.
    /// </summary>
    private void Start()
    {
        if (Application.loadedLevel == 3)
        {
            boxWay = boxWaypointRoot.AddComponent<Bezier>();
            boxWPS = ExtractLevelDownGameObjects(boxWaypointRoot);
            boxWay.controlPoints = boxWPS;
        }
        
        FillAutoRound(7f);
        FillTrainRound(3f);
        FillPlaneRound(10);
        FillBoxRound();
    }

    /// <summary>
    /// Counts cars on the given route that have started and not yet finished.
    /// </summary>
    private int AutosInThisWay(int waypointRootNumber)
    {
        int result = 0;
        foreach (TransportRound<Auto> transportRound in autoList)
        {
            if (transportRound.started
                && transportRound.waypointRootNumber == waypointRootNumber
                && transportRound.finished == false)
            {
                result++;
            }
        }
        return result;
    }

    private void CheckAutoStatus()
    {
        if (autoList != null)
        {
            // The spawn-delay counter only runs down while positive.
            if (autoInitCounter > 0)
            {
                autoInitCounter -= Time.deltaTime;
            }
            foreach (TransportRound<Auto> transportRound in autoList)
            {
                // A due, unstarted round spawns only while the counter is negative, and each spawn
                // sets it to autoInitInterval, so at most one car spawns per frame and the next
                // waits about four seconds.
                if (Time.realtimeSinceStartup >= transportRound.raceStartTime && transportRound.started == false && autoInitCounter < 0)
                {


                    GameObject wayPRoot = autoWaypointRoots[autoNumber];
                    GameObject[] wps = ExtractLevelDownGameObjects(wayPRoot);

                    // The current route must have no running car and its first waypoint must be
                    // clear by Auto.AutoIn; otherwise the round stays unstarted and the same route
                    // is retried next frame.
                    if (AutosInThisWay(autoNumber) == 0 && Auto.AutoIn(wps[0].transform.position)==false)
                    {
                        transportRound.waypointRootNumber = autoNumber;

                        Auto auto = factory.CreateAuto(wayPRoot, autoNumber);
                        autoInitCounter = autoInitInterval;
                        Debug.Log("Create auto autoNumber " + autoNumber + "   time "+Time.realtimeSinceStartup);
                        TransportRound<Auto> tr = transportRound;
                        tr.SetBehaviour(auto);
                        tr.go = auto.gameObject;
                        tr.started = true;
                        tr.GetBehaviour().StartMove(() =>
                        {
                            tr.finished = true;
                            DestroyGO(tr.go);
                        }, wps);
                       
                        // Wraps to 0 after 5, matching the six car roots.
                        autoNumber++;
                        if (autoNumber == 6)
                        {
                            autoNumber = 0;
                        }
                        
                    }
                }
            }
            // Finished rounds are collected first because a List cannot be changed while it is
            // being enumerated.
            var finished = new List<TransportRound<Auto>>(0);
            foreach (TransportRound<Auto> transportRound in autoList)
            {
                if (transportRound.finished)
                {
                    finished.Add(transportRound);
                }
                
            }
            foreach (TransportRound<Auto> transportRound in finished)
            {
                autoList.Remove(transportRound);
                Debug.Log("remove"+autoList.Count + "  time"+Time.realtimeSinceStartup);
            }
            // Scene 1 refills the list after every frame with removals; other scenes refill only
            // on every sixth such frame. Example in scene 2: on that sixth frame FillAutoRound(0)
            // adds rounds starting now and 4 s apart.
            if (finished.Count >0)
            {
                if (Application.loadedLevel == 1)
                {
                    FillAutoRound(0f);
                }
                else
                {
                    autoRemoveNumber++;
                    if (autoRemoveNumber == 6)
                    {
                        autoRemoveNumber = 0;
                        FillAutoRound(0f);
                    }
                }
            }
        }
    }
}
