// Stand-in for Realistic Car Controller (RCC_PhotonNetwork): the car's network sync component; scripts only switch it off. Not RCC's code.
public class RCC_PhotonNetwork : Photon.PunBehaviour
{
}
