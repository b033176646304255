/*
 * Builds the play scene for one level. Awake enables the root object of the story mode stored in
 * GameManager.Mode. SetUpLevel then activates the level at GameManager.Level, lights it, spawns
 * the player's vehicle or character at its start point, and binds the camera, control panel and
 * parking arrow to it. The objective text and timer appear either at once or after a three-second
 * intro. Afterwards, InstantiateNewVehicle swaps the vehicle mid-level and rebinds the same
 * pieces, SetUpNewTask advances _objectiveIndex, and ReturnSelectedVehicle hands out the current
 * vehicle's audio component; all of them read _level and _currentVehicle, so SetUpLevel must have
 * run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using EVP;

/// <summary>
/// Loads the level chosen in GameManager for the active story mode, spawns its vehicle or character
/// at the level's start point, and points the chase camera, control panel and parking arrow at it.
/// _objectiveIndex counts the objectives reached in the current level.
/// </summary>
public class LevelManager : MonoBehaviour
{
    //Main Manager Variables...
    public GamePlayUIManager UManager;
    /// <summary>
    /// Per-mode data: its Levels array and the Father and Boy prefabs that SetUpLevel clones for
    /// character levels.
    /// </summary>
    public Mode Anderson;
    public Mode Johnson;
   
    /// <summary>
    /// Root objects for each mode's content; Awake turns on only the one matching GameManager.Mode.
    /// </summary>
    public GameObject AndersonMode;
    public GameObject JohnsonMode;

    //Vehicle Manager Manager...
    public VManagerScript VManager;
    /// <summary>
    /// Follow distance and height by vehicle class: index 0 serves Car and Bike, 1 SUV, 2 Vantop,
    /// and 3 Father and Boy, so the array needs at least four entries.
    /// </summary>
    public CameraSetting[] CameraValues;
    /// <summary>
    /// Directional light whose rotation SetUpLevel sets from the level's LightPosition.
    /// </summary>
    public Transform SunLight;
    /// <summary>
    /// Control panels shown one at a time: 0 for Car, SUV and Vantop, 1 for Bike, 2 for Father and
    /// Boy.
    /// </summary>
    public GameObject[] UIControls;

    /// <summary>
    /// Starts at 0 with each scene load, and only SetUpNewTask raises it.
    /// </summary>
    private int _objectiveIndex;
    private GameObject _currentVehicle;
    private LevelScript _level;
    private VehicleCameraController _cameraController;

    GameObject SoundGameObject;

    void Awake()
    {
        // Cached for SetUpLevel and InstantiateNewVehicle; Camera.main must carry a
        // VehicleCameraController or the later target assignments throw.
        _cameraController = Camera.main.GetComponent<VehicleCameraController>();

        // If GameManager.Mode matches neither value, both roots stay off and the else branch below
        // still builds from the second mode's levels.
        AndersonMode.SetActive(GameManager.Mode == (int)GameManager.GameMode.Anderson ? true : false);
        JohnsonMode.SetActive(GameManager.Mode == (int)GameManager.GameMode.Johnson ? true : false);
      
        if (AndersonMode.activeSelf)
        {
            SetUpLevel(Anderson.Levels);

        }
        else
        {
            SetUpLevel(Johnson.Levels);
        }

        //UI CODE
        if (!_level.StartingEffect)
        {
            // Without the starting effect the first objective and timer show at once; with it they
            // wait for EndStartingEffect.
            UManager.SetObjective(_level.LevelObjective[_objectiveIndex]);
            UManager.SetTimer(_level.LevelTime);
        }
        else
        {
            StartingEffectAnimation();
            // The family object stays visible only during the intro; EndStartingEffect hides it
            // again.
            _level.Family.SetActive(true);
        }

        // The controller is switched off here and turned back on by
        // VehicleCameraControllerFunction 0.1 s of scaled time later, after SetUpLevel has already
        // placed the vehicle and set the target.
        Camera.main.GetComponent<VehicleCameraController>().enabled = false;
        Invoke("VehicleCameraControllerFunction", 0.1f);
    }
    /// <summary>
    /// Shows the intro panel with the family visible for 3 seconds, then EndStartingEffect hands over
    /// to the first objective. Time.timeScale is forced to 1 because Invoke runs on scaled time and
    /// would never fire while the game is paused.
    /// </summary>
    void StartingEffectAnimation()
    {
        UManager.StartingPanelAnimation();
        Time.timeScale = 1f;
        Invoke("EndStartingEffect", 3f);
    }
    void EndStartingEffect()
    {
        // Runs from the Invoke in StartingEffectAnimation; _objectiveIndex is still 0 here unless
        // SetUpNewTask was called during the three seconds.
        UManager.SetObjective(_level.LevelObjective[_objectiveIndex]);
        UManager.SetTimer(_level.LevelTime);
        _level.Family.SetActive(false);
    }
    void ActivateUIControlByIndex(int _index)
    {
        // Turns on the entry at _index and turns off every other one; an index outside the array
        // leaves all of them off without throwing.
        for (int a = 0; a < UIControls.Length; a++)
        {
            if (_index == a)
            {
                UIControls[a].SetActive(true);
            }
            else
            {
                UIControls[a].SetActive(false);
            }
        }
    }
    void VehicleCameraControllerFunction()
    {
        Camera.main.GetComponent<VehicleCameraController>().enabled = true;
    }
    void SetUpLevel(LevelScript[] _levels)
    {
        // Order matters below: the level must be chosen before its LightPosition and Vehicle are
        // read, and the vehicle must exist before its transform, camera and arrow are set. Throws
        // if GameManager.Level is not below _levels.Length.
        _level = ActivateByIndex(_levels, GameManager.Level);

        switch (_level.LightPosition)
        {
            case LightPosition.DayTime:
                // Day uses a 60° pitch, a steep light from above; night uses 165°, which tips the
                // light past vertical to a low angle from the opposite side. Other LightPosition
                // values keep the light's scene rotation.
                SunLight.rotation = Quaternion.Euler(new Vector3(60f, -30f, 0f));
                break;
            case LightPosition.NightTime:
                SunLight.rotation = Quaternion.Euler(new Vector3(165f, -30f, 0f));
                break;
            default:
                break;
        }
        // Father and Boy are characters cloned from the active mode's prefabs and moved below;
        // every other type comes from VManager.SetUpVehicle using the vehicle chosen in
        // GameManager.Vehicle.
        if (_level.Vehicle == VehicleType.Boy || _level.Vehicle == VehicleType.Father)
        {
            switch (_level.Vehicle)
            {
                case VehicleType.Father:
                    if (GameManager.Mode == (int)GameManager.GameMode.Anderson)
                    {
                        _currentVehicle = Instantiate(Anderson.Father);
                    }
                    else
                    {
                        _currentVehicle = Instantiate(Johnson.Father);
                    }
                    break;
                case VehicleType.Boy:
                    if (GameManager.Mode == (int)GameManager.GameMode.Anderson)
                    {
                        _currentVehicle = Instantiate(Anderson.Boy);
                    }
                    else
                    {
                        _currentVehicle = Instantiate(Johnson.Boy);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            _currentVehicle = VManager.SetUpVehicle(_level.Vehicle, GameManager.Vehicle);
        }

        // The start pose is copied, not parented, so the spawned object moves freely afterwards.
        _currentVehicle.transform.position = _level.StartingPosition.position;
        _currentVehicle.transform.rotation = _level.StartingPosition.rotation;
        switch (_level.Vehicle)
        {
            case VehicleType.Car:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[0].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[0].Height;
                ActivateUIControlByIndex(0);
                break;

            case VehicleType.SUV:
                // SUV and Vantop are followed through their first child instead of the root, so
                // those prefabs must keep that child at index 0.
                _cameraController.target = _currentVehicle.transform.GetChild(0);
                _cameraController.smoothFollowSettings.distance = CameraValues[1].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[1].Height;
                ActivateUIControlByIndex(0);
                break;

            case VehicleType.Vantop:
                _cameraController.target = _currentVehicle.transform.GetChild(0);
                _cameraController.smoothFollowSettings.distance = CameraValues[2].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[2].Height;
                ActivateUIControlByIndex(0);
                break;

            // Bike shares the Car camera values but gets its own control panel, index 1.
            case VehicleType.Bike:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[0].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[0].Height;
                ActivateUIControlByIndex(1);
                break;

            case VehicleType.Father:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[3].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[3].Height;
                ActivateUIControlByIndex(2);
                break;

            case VehicleType.Boy:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[3].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[3].Height;
                ActivateUIControlByIndex(2);
                break;
        }

        // Only levels carrying a ParkingPointerManagerScript get an arrow. For Car it is the
        // vehicle's first child, and for SUV and Vantop it sits one level deeper. Other types only
        // log and keep whatever Arrow was set before.
        if (_level.GetComponent<ParkingPointerManagerScript>())
        {
            switch (_level.Vehicle)
            {
                case VehicleType.Car:
                    _level.GetComponent<ParkingPointerManagerScript>().Arrow = _currentVehicle.transform.GetChild(0).gameObject;
                    break;
                case VehicleType.SUV:
                    _level.GetComponent<ParkingPointerManagerScript>().Arrow = _currentVehicle.transform.GetChild(0).GetChild(0).gameObject;
                    break;
                case VehicleType.Vantop:
                    _level.GetComponent<ParkingPointerManagerScript>().Arrow = _currentVehicle.transform.GetChild(0).GetChild(0).gameObject;
                    break;

                default:
                    Debug.Log("Arrow Not Found");
                    break;

            }


        }
    }

    /// <summary>
    /// Reads VehicleAudio from the same object the camera follows: the root for Car, the first
    /// child for SUV and Vantop. Bike, Father and Boy return null, so callers must check.
    /// </summary>
    public VehicleAudio ReturnSelectedVehicle()
    {
        switch (_level.Vehicle)
        {
            case VehicleType.Car:
                return _currentVehicle.GetComponent<VehicleAudio>();
              
            case VehicleType.SUV:
                return _currentVehicle.transform.GetChild(0).GetComponent<VehicleAudio>();
                
            case VehicleType.Vantop:
                return _currentVehicle.transform.GetChild(0).GetComponent<VehicleAudio>();
              
        }
        return null;
    }

    /// <summary>
    /// Enables only the level at _index, disables the rest, then returns it; an empty array or an
    /// out-of-range index throws at the return.
    /// </summary>
    LevelScript ActivateByIndex(LevelScript[] _levels, int _index)
    {
        for (int a = 0; a < _levels.Length; a++)
        {
            if (_index == a)
            {
                _levels[a].gameObject.SetActive(true);
            }
            else
            {
                _levels[a].gameObject.SetActive(false);
            }
        }
        return _levels[_index];
    }
    /// <summary>
    /// Replaces the current vehicle mid-level at the given pose. Unlike SetUpLevel, every type,
    /// Father and Boy included, is built by VManager.SetUpVehicle.
    /// </summary>
    public void InstantiateNewVehicle(Vector3 _position, Quaternion _rotation, VehicleType _type)
    {

        //Destroying old Vehicle
        Destroy(_currentVehicle);

        _currentVehicle = VManager.SetUpVehicle(_type, GameManager.Vehicle);
        _currentVehicle.transform.position = _position;
        _currentVehicle.transform.rotation = _rotation;
        // Writing the type back into the level keeps ReturnSelectedVehicle in step with the new
        // vehicle.
        _level.Vehicle = _type;

        switch (_level.Vehicle)
        {
            case VehicleType.Car:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[0].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[0].Height;
                ActivateUIControlByIndex(0);
                break;

            case VehicleType.SUV:
                _cameraController.target = _currentVehicle.transform.GetChild(0);
                _cameraController.smoothFollowSettings.distance = CameraValues[1].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[1].Height;
                ActivateUIControlByIndex(0);
                break;

            case VehicleType.Vantop:
                _cameraController.target = _currentVehicle.transform.GetChild(0);
                _cameraController.smoothFollowSettings.distance = CameraValues[2].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[2].Height;
                ActivateUIControlByIndex(0);
                break;

            case VehicleType.Bike:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[0].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[0].Height;
                ActivateUIControlByIndex(1);
                break;

            case VehicleType.Father:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[3].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[3].Height;
                ActivateUIControlByIndex(2);
                break;

            case VehicleType.Boy:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[3].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[3].Height;
                ActivateUIControlByIndex(2);
                break;
        }

        //Set arrow here...
        if (_level.GetComponent<ParkingPointerManagerScript>())
        {
            switch (_type)
            {
                case VehicleType.Car:
                    _level.GetComponent<ParkingPointerManagerScript>().Arrow = _currentVehicle.transform.GetChild(0).gameObject;
                    break;
                case VehicleType.SUV:
                    _level.GetComponent<ParkingPointerManagerScript>().Arrow = _currentVehicle.transform.GetChild(0).GetChild(0).gameObject;
                    break;
                case VehicleType.Vantop:
                    _level.GetComponent<ParkingPointerManagerScript>().Arrow = _currentVehicle.transform.GetChild(0).GetChild(0).gameObject;
                    break;
               
                default:
                    Debug.Log("Arrow Not Found");
                    break;

            }
        }


        // _type equals _level.Vehicle here, so these camera values match the ones set above, and
        // the control panel is left as already chosen.
        switch (_type)
        {
            case VehicleType.Car:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[0].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[0].Height;
                break;

            case VehicleType.SUV:
                _cameraController.target = _currentVehicle.transform.GetChild(0);
                _cameraController.smoothFollowSettings.distance = CameraValues[1].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[1].Height;
                break;

            case VehicleType.Vantop:
                _cameraController.target = _currentVehicle.transform.GetChild(0);
                _cameraController.smoothFollowSettings.distance = CameraValues[2].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[2].Height;
                break;

            case VehicleType.Bike:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[0].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[0].Height;
                break;

            case VehicleType.Father:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[3].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[3].Height;
                break;

            case VehicleType.Boy:
                _cameraController.target = _currentVehicle.transform;
                _cameraController.smoothFollowSettings.distance = CameraValues[3].Distance;
                _cameraController.smoothFollowSettings.height = CameraValues[3].Height;
                break;
        }

       
    }

    public void SetUpNewTask()
    {
        // Advances before showing, so the first call after load shows LevelObjective[1]. A level
        // allows at most LevelObjective.Length - 1 calls; after that the index runs past the array
        // and throws.
        _objectiveIndex++;
        UManager.SetObjective(_level.LevelObjective[_objectiveIndex]);
    }
}
