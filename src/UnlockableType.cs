using System.Runtime.Serialization.Formatters.Binary;
using Endless2DTerrain;
using UnityEngine;


public enum UnlockableType{Hat,Clothing,Glasses,Beard,Accessoire,Consumable}
