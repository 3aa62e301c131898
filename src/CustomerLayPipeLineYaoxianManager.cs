/*
 * Unity component holding a YaoXian and a YaoXianMes reference.
 */
using UnityEngine;
using Dest.Math;
public class CustomerLayPipeLineYaoxianManager : MonoBehaviour
{
    public YaoXian YaoXian;
    public YaoXianMes YaoXianMes;
}
