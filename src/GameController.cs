/*
 * Builds a construction mission level from a MissionDTO when the level-loaded event arrives. For
 * every step it places that vehicle's props on free slots picked at random from grass, street, box
 * and crane slot lists, which Start fills from layout children. It then spawns the vehicle for the
 * current step and points the free-look camera at it. Task events count up to
 * _neededTasksToAdvance and raise an objective event; ObjectiveCompleted then marks the step done
 * and either swaps in the next vehicle or reports the level won. A timer started at load shows the
 * lost panel when it runs out.
 */
using UnityEngine;
using System.Linq;
using System;
using UnityStandardAssets.Cameras;
using System.Collections.Generic;
using Bigfoot;

public class GameController : Singleton<GameController>
{
    /// <summary>
    /// Objects to create levels
    /// </summary>
    public GameObject Cameras;
	public GameObject NGUI_Cam;
    public GameObject Loader;
    public GameObject SteamRoller;
    public GameObject Mixer;
    public GameObject Excavator;
    public GameObject Crane;
    public GameObject LostPanel;
    public Transform GrassGrid;
    public Transform Streets;
    public Transform MoreBoxesAreas;
    public Transform CraneBoxesAreas;

    //Level configuration data
    public GameObject[] FillAreas;
    public GameObject[] DropObjectAreas;
    public GameObject[] DropObjects;
    public GameObject[] StreetsAreas;
    public GameObject[] CraneBoxes;
    public GameObject[] DirtMountains;
    public GameObject[] Containers;
    /// <summary>
    /// Started in LevelLoaded with the mission's time limit, and disabled once the last step is
    /// completed.
    /// </summary>
    public Timer TimerLabel;
    
    /// <summary>
    /// Both are taken from Cameras in Start; _pivot is its first child, whose local position sets
    /// the camera offset chosen for each vehicle.
    /// </summary>
    private FreeLookCam _freeCam;
    private Transform _pivot;
    /// <summary>
    /// Index into _dto.Steps of the step being played.
    /// </summary>
    private int _currentStep = 0;
    public MissionDTO _dto;

    /// <summary>
    /// Slot pools built from layout children. Each Add* helper removes the slot it uses, so a slot
    /// holds at most one prop per level.
    /// </summary>
    private List<Transform> _availableBlocks;
    private List<Transform> _availableStreets;
    private List<Transform> _availableBoxAreas;
    private List<Transform> _availableCraneBoxAreas;

    /// <summary>
    /// Counted by TaskCompleted and reset to zero each time a vehicle is spawned.
    /// </summary>
    private int _stepCompletedTasks;
    private int _neededTasksToAdvance;

    void Start()
    {
		_availableBlocks = new List<Transform>();
        _availableStreets = new List<Transform>();
        _availableBoxAreas = new List<Transform>();
        _availableCraneBoxAreas = new List<Transform>();

        for(int i = 0; i < GrassGrid.childCount; i++)
            _availableBlocks.Add(GrassGrid.GetChild(i));

        for(int i = 0; i < Streets.childCount; i++)
            _availableStreets.Add(Streets.GetChild(i));

        // Both box layouts are optional; when null their lists stay empty, and loader and crane
        // goals go onto grass blocks instead.
        if(MoreBoxesAreas != null)
        {
            for(int i = 0; i < MoreBoxesAreas.childCount; i++)
                _availableBoxAreas.Add(MoreBoxesAreas.GetChild(i));
        }

        if(CraneBoxesAreas != null)
        {
            for(int i = 0; i < CraneBoxesAreas.childCount; i++)
                _availableCraneBoxAreas.Add(CraneBoxesAreas.GetChild(i));
        }

        _freeCam = Cameras.GetComponent<FreeLookCam>();
        _pivot = Cameras.transform.GetChild(0);
    }

    //Event subscription
    void OnEnable()
    {
		// OnDisable removes these same three handlers, so a disabled controller receives no
		// events.
		GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent += LevelLoaded;
        GameEvents.OnObjectiveCompleted += ObjectiveCompleted;
        GameEvents.OnTaskCompleted += TaskCompleted;
    }

    void OnDisable()
    {
		GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent -= LevelLoaded;
        GameEvents.OnObjectiveCompleted -= ObjectiveCompleted;
        GameEvents.OnTaskCompleted -= TaskCompleted;
    }

    /// <summary>
    /// The == test raises the objective only once, at the exact moment the count reaches the
    /// target; for example, a steamroller step with Amount 3 needs three task events.
    /// </summary>
    void TaskCompleted()
    {
        _stepCompletedTasks ++;

        if(_stepCompletedTasks == _neededTasksToAdvance)
            GameEvents.ObjectiveCompleted();
    }

    //Create level from config
	private void LevelLoaded(ISceneDTO sceneDto)
    {
		NGUI_Cam.SetActive(true);

        // The config must be a MissionDTO, or the cast throws InvalidCastException.
        this._dto = (MissionDTO)sceneDto; 

        _currentStep = 0;

        // The number of completed steps becomes the index to resume from; for example, two
        // completed steps out of three gives index 2.
        foreach (var step in this._dto.Steps)
        {
            if(step.IsCompleted)
                _currentStep ++;
        }

        // Every step, completed or not, gets its props placed.
        foreach (var step in this._dto.Steps)
        {
            if(step.TypeVehicle == MissionType.LOADER)
            {
                if(this.DropObjects.Length > 0 && this.DropObjectAreas.Length > 0)
                {
                    GameObject dropObjectArea = this.DropObjectAreas[UnityEngine.Random.Range(0, this.DropObjectAreas.Length)];
                    GameObject area;

                    //More boxes if there are more available areas
                    if(_availableBoxAreas.Count > 1)
                        area = AddMoreBoxesArea(dropObjectArea, true);
                    else
                        area = AddGameplayArea(dropObjectArea, true, false);

                    ActionArea action = area.GetComponentInChildren<ActionArea>();
                    // The goal asks for one unit per box, and the loop below spawns Amount boxes.
                    action.MaterialObjective = step.Amount;

                    GameObject box = this.DropObjects[UnityEngine.Random.Range(0,this.DropObjects.Length)];

                    // This empty object is moved onto a grass block, not instantiated, and groups
                    // the boxes under it.
                    GameObject mainParent = new GameObject();
                    AddGameplayArea(mainParent, false, false);

                    for(int i=0; i < step.Amount; i++)
                    {
                        Vector3 dropPos = mainParent.transform.position;
                        // The x offset is 1.5*(i-2): i=0 gives -3 and i=4 gives +3, so five boxes
                        // sit centred on the block.
                        dropPos = dropPos.ReplaceX(dropPos.x + (1.5f*(i-2)));

                        GameObject tempBox = (GameObject)Instantiate(box, dropPos, Quaternion.identity);
                        tempBox.transform.parent = mainParent.transform;

                    }
                }

            }
            else if(step.TypeVehicle == MissionType.STEAMROLLER)
            {
                if(this.StreetsAreas.Length > 0)
                {
                    // One street prefab is chosen for the step and reused for every tile.
                    GameObject pavimentArea = this.StreetsAreas[UnityEngine.Random.Range(0,this.StreetsAreas.Length)];

                    // Each unit of Amount paves one free street slot. Once the street slots run
                    // out, no more tiles are placed and Amount drops to the tiles placed.
                    for(int i=0; i < step.Amount;i++)
                        if(AddGameplayStreet(pavimentArea, true, true) == null)
                            step.Amount = i;
                }
  
            }
            else if(step.TypeVehicle == MissionType.MIXER)
            {
                if(this.FillAreas.Length > 0)
                {
                    var randArea = this.FillAreas[UnityEngine.Random.Range(0, this.FillAreas.Length)];
                    // The fill area replaces the grass block it lands on.
                    var objMixeradora = AddGameplayArea(randArea,true, true);

                    //One action area for each arrow -> each one is a need
                    var areas = objMixeradora.GetComponentsInChildren<ActionArea>();

                    foreach(var area in areas)
                        area.MaterialObjective = step.Amount/objMixeradora.GetComponentsInChildren<ActionArea>().Length;
                }

            }
            else if(step.TypeVehicle == MissionType.EXCAVATOR)
            {
                if(this.DirtMountains.Length > 0 && this.Containers.Length > 0)
                {
                    var dirtMountains = this.DirtMountains[UnityEngine.Random.Range(0, this.DirtMountains.Length)];
                    // The dirt pile replaces its grass block. The container keeps its block and is
                    // turned -90 degrees about X.
                    AddGameplayArea(dirtMountains,true,true);

                    var container = this.Containers[UnityEngine.Random.Range(0, this.Containers.Length)];
                    var container_obj = AddGameplayArea(container,true,false);
                    container_obj.transform.Rotate(Vector3.right, -90);

                    //One action area for each arrow -> each one is a need
                    var areas = container_obj.GetComponentsInChildren<ActionArea>();

                    foreach(var area in areas)
                        area.MaterialObjective = step.Amount/container_obj.GetComponentsInChildren<ActionArea>().Length;
                }

            }
            else if(step.TypeVehicle == MissionType.CRANE)
            {
                if(CraneBoxes.Length > 0 && DropObjectAreas.Length > 0)
                {
                    GameObject dropObjectArea1 = this.DropObjectAreas[UnityEngine.Random.Range(0, this.DropObjectAreas.Length)];
                    GameObject area1;

                    //More boxes if there are more available areas
                    if(_availableCraneBoxAreas.Count > 1)
                        area1 = AddCraneArea(dropObjectArea1, true);
                    else
                        area1 = AddGameplayArea(dropObjectArea1, true, false);

                    ActionArea action1 = area1.GetComponentInChildren<ActionArea>();
                    action1.MaterialObjective = step.Amount;
                    // This overwrites the first accepted material of the placed area, so the area
                    // needs at least one entry.
                    action1.AcceptedMaterials[0] = ConstructionMaterialType.BOX;

                    GameObject box1 = this.CraneBoxes[UnityEngine.Random.Range(0,this.CraneBoxes.Length)];

                    GameObject mainParent1 = new GameObject();
                    // This empty parent is moved onto a crane slot when one is left.
                    AddCraneArea(mainParent1, false);

                    for(int i=0; i < step.Amount; i++)
                    {
                        GameObject tempBox = Instantiate(box1);
                        tempBox.transform.parent = mainParent1.transform;
                        tempBox.transform.localPosition = Vector3.zero;
                        // Boxes are spaced along local z by 1.7*(i-2), so i=0 sits at -3.4, and
                        // all are raised to local y 1.
                        tempBox.transform.localPosition = tempBox.transform.localPosition.ReplaceZ(tempBox.transform.localPosition.z + (1.7f * (i-2)));
                        tempBox.transform.localPosition = tempBox.transform.localPosition.ReplaceY(1f);
                    }
                }

            }
        }

        // TimerEnded runs if TimeToDoTheTask seconds pass first.
        TimerLabel.StartTimer(TimeSpan.FromSeconds(_dto.TimeToDoTheTask), TimerEnded);
        // The vehicle is spawned only after all props are placed, and only for _currentStep.
        InstantiateNeededMachine();
    }

    private void TimerEnded()
    {
        LostPanel.SetActive(true);
        // A lost level counts no more tasks, so it cannot be won afterwards.
        GameEvents.OnTaskCompleted -= TaskCompleted;
        GameEvents.LevelLost();
    }

    //Instantiate camera target machine
    private void InstantiateNeededMachine()
    {
        var target = Cameras.transform;

		var step = _dto.Steps[_currentStep];

        if(step.TypeVehicle == MissionType.LOADER)
        {
            // Every vehicle spawns at the same point. Only the pivot offset and the task target
            // differ per type.
            GameObject loader = Instantiate(Loader, new Vector3(0,0, -6.77f), Quaternion.identity) as GameObject;

            target = loader.transform;
            _pivot.transform.localPosition = new Vector3(0,2.9f,-5.72f);
            _neededTasksToAdvance = 1;
        }
        else if(step.TypeVehicle == MissionType.STEAMROLLER)
        {
            GameObject steam = Instantiate(SteamRoller, new Vector3(0,0, -6.77f), Quaternion.identity) as GameObject;

            target = steam.transform;
            _pivot.transform.localPosition = new Vector3(0,2.9f,-5.72f);
            // The target is one task per paved tile, using Amount as LevelLoaded may have lowered
            // it.
            _neededTasksToAdvance = _dto.Steps[_currentStep].Amount;
        }
        else if(step.TypeVehicle == MissionType.MIXER)
        {
            GameObject mix = Instantiate(Mixer, new Vector3(0,0, -6.77f), Quaternion.identity) as GameObject;

            target = mix.transform;
            _pivot.transform.localPosition = new Vector3(0,3.77f,-10.98f);
            _neededTasksToAdvance = 1;
        }
        else if(step.TypeVehicle == MissionType.EXCAVATOR)
        {
            GameObject excavator = Instantiate(Excavator, new Vector3(0,0, -6.77f), Quaternion.identity) as GameObject;

            _pivot.transform.localPosition = new Vector3(0,5,-15.98f);
            target = excavator.transform;
            _neededTasksToAdvance = 1;
        }
        else if(step.TypeVehicle == MissionType.CRANE)
        {
            GameObject crane = Instantiate(Crane, new Vector3(0,0, -6.77f), Quaternion.identity) as GameObject;

            _pivot.transform.localPosition = new Vector3(0,12,-15.98f);
            target = crane.transform;
            _neededTasksToAdvance = 1;   
        }

        // Reset here so tasks left over from the previous vehicle do not count toward the new one.
        _stepCompletedTasks = 0;
        _freeCam.SetTarget(target);
        Cameras.SetActive(true);
    }

	public void PlayAgain () 
	{
		// The same DTO keeps its IsCompleted flags, so a replay resumes at the first unfinished
		// step.
		GeneralEventSystem.Instance.LoadLevelWithConfig(this._dto.SceneName, this._dto);
	}

    private void ObjectiveCompleted()
    {
        // The flag is written into the shared DTO, which PlayAgain and BackToMenu pass on.
        this._dto.Steps[_currentStep].IsCompleted = true;
        _currentStep ++;

        // StepCompleted fires before the next vehicle is spawned. The last step instead sets
        // LevelWon and sends the DTO with LevelCompleted.
        if(_currentStep < this._dto.Steps.Length)
        {
            GameEvents.StepCompleted();
            NextStep();
        }
        else
        {
            this._dto.LevelWon = true;
            TimerLabel.enabled = false;
            
            GameEvents.LevelCompleted(this._dto);
        }
    }

    public void NextStep()
    {
        // The current vehicle is found by its Player tag and destroyed before the next one is
        // created.
        Destroy(GameObject.FindGameObjectWithTag("Player"));
        InstantiateNeededMachine();
    }

    /// <summary>
    /// Takes a random crane slot and removes it from the pool. A prefab is instantiated there, or
    /// an existing object is moved there. Returns null when no slot is left.
    /// </summary>
    GameObject AddCraneArea(GameObject area, bool isPrefab)
    {
        GameObject result = null;

        if(_availableCraneBoxAreas.Count > 0)
        {
            var craneArea = _availableCraneBoxAreas[UnityEngine.Random.Range(0, _availableCraneBoxAreas.Count)];
            _availableCraneBoxAreas.Remove(craneArea);

            var areaPosition = craneArea.position;

            if(isPrefab)
            {
                
                result = Instantiate(area, areaPosition, Quaternion.identity) as GameObject;
            }
            else
            {
                area.transform.position = areaPosition;
                result = area;
            }
        }
        

        return result;
    }

    /// <summary>
    /// Works like AddCraneArea, but draws from the box slot pool.
    /// </summary>
    GameObject AddMoreBoxesArea(GameObject area, bool isPrefab)
    {
        GameObject result = null;

        if(_availableBoxAreas.Count > 0)
        {
            var boxArea = _availableBoxAreas[UnityEngine.Random.Range(0, _availableBoxAreas.Count)];
            _availableBoxAreas.Remove(boxArea);

            var areaPosition = boxArea.position;

            if(isPrefab)
            {
                
                result = Instantiate(area, areaPosition, Quaternion.identity) as GameObject;
            }
            else
            {
                area.transform.position = areaPosition;
                result = area;
            }
        }
        

        return result;
    }

    /// <summary>
    /// Draws a random grass block and always removes it from the pool. It is destroyed only when
    /// shouldDestroyGrass is set. Returns null when no blocks remain.
    /// </summary>
    GameObject AddGameplayArea(GameObject area, bool isPrefab, bool shouldDestroyGrass)
    {
        GameObject result = null;

        if(_availableBlocks.Count > 0)
        {
            var grass = _availableBlocks[UnityEngine.Random.Range(0, _availableBlocks.Count)]; 
            _availableBlocks.Remove(grass);

            var pos = grass.position;

            if(shouldDestroyGrass)
                Destroy(grass.gameObject);

            if(isPrefab)
            {
                result = Instantiate(area, pos, Quaternion.identity) as GameObject;
            }
            else
            {
                area.transform.position = pos;
                result = area;
            }
        }
        return result;
        
    }

    /// <summary>
    /// Works like AddGameplayArea, but the placed object also copies the street slot's rotation.
    /// </summary>
    GameObject AddGameplayStreet(GameObject area, bool isPrefab, bool shouldDestroyStreet)
    {
        GameObject result = null;

        if(_availableStreets.Count > 0)
        {
            var street = _availableStreets[UnityEngine.Random.Range(0, _availableStreets.Count)]; 
            _availableStreets.Remove(street);

            var pos = street.position;

            if(shouldDestroyStreet)
                Destroy(street.gameObject);

            if(isPrefab)
            {
                result = Instantiate(area, pos, street.rotation) as GameObject;
            }
            else
            {
                area.transform.rotation = street.rotation;
                area.transform.position = pos;
                result = area;
            }
        }
        return result;
        
    }

    //Menu Button
    public void BackToMenu()
    {
		// The DTO is passed to the menu load as well.
		GeneralEventSystem.Instance.LoadLevelWithConfig("Menu", this._dto);
    }

}
