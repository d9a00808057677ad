/*
 * Holds eight public integer lists, one for each FPS_ suffix from 2 to 24, each created empty with
 * the object so callers can add to them at once.
 */
namespace ArduinoConsole
{
    public class TriggerLOGS
    {
      public System.Collections.Generic.List<int> FPS_2 = new System.Collections.Generic.List<int>();
      public System.Collections.Generic.List<int> FPS_4 = new System.Collections.Generic.List<int>();
      public System.Collections.Generic.List<int> FPS_6 = new System.Collections.Generic.List<int>();
      public System.Collections.Generic.List<int> FPS_8 = new System.Collections.Generic.List<int>();
      public System.Collections.Generic.List<int> FPS_10 = new System.Collections.Generic.List<int>();
      public System.Collections.Generic.List<int> FPS_15 = new System.Collections.Generic.List<int>();
      public System.Collections.Generic.List<int> FPS_20 = new System.Collections.Generic.List<int>();
      public System.Collections.Generic.List<int> FPS_24 = new System.Collections.Generic.List<int>();

      /// <summary>
      /// The empty constructor leaves only the field initializers to run, so a new instance starts
      /// with all eight lists empty.
      /// </summary>
      public TriggerLOGS(){}
    }
}
