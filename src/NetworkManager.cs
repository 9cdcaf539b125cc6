using UnityEngine;

public class NetworkManager : MonoBehaviour
{
    //SINGLETON ACCESSOR
    static private NetworkManager _instance;
    static public NetworkManager Instance
    {
        get { return _instance; }
    }

    // Network
    private NetworkReachability m_networkStatus; //checks whether phone has internet access or not :) 

    void Awake()
    {
        if (null == _instance)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Initialize
    private void Init()
    {
        m_networkStatus = NetworkReachability.NotReachable; //assume user to be at a location where they cannot receive any signal :)
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool CheckNetworkAvailability()
    {
        //assume device has a network connection..
        bool returnValue = true;
        m_networkStatus = Application.internetReachability;
        switch (m_networkStatus)
        {
            case NetworkReachability.NotReachable:
                returnValue = false;
                break;

            case NetworkReachability.ReachableViaCarrierDataNetwork:  //via cellular data
                break;

            case NetworkReachability.ReachableViaLocalAreaNetwork:  //or wifi its self.
                break;
        }

        return returnValue;
    }
}
