using UnityEngine;

public class Enums {

}
