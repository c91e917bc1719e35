/*
 * Wraps a list of ManualDataVO entries in its data property, which stays null until it is
 * assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvailableManualsVO {

	public List<ManualDataVO> data { get; set; }

}
