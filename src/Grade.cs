/*
 * Plain data holder with three public integer fields and a parameterless constructor.
 */
using Newtonsoft.Json;
using UnityEngine;

public class Grade
{
    public int grade;
    public int time;
    public int star;
    
    public Grade() {}
}
