/// <summary>
/// Town state. It holds one list for each building kind: armories, barracks, gold mines, gold
/// storages, inventories, labs, oil barracks, oil drills, oil storages and town halls. Every
/// element pairs current item data with upgrade state. The town also has an id and busy and maximum
/// worker counts.
/// </summary>
public class Town {
  public System.Collections.Generic.List<Armory> armories;
  public System.Collections.Generic.List<Barrack> barracks;
  public int busyWorkerCount;
  public System.Collections.Generic.List<GoldMine> goldMines;
  public System.Collections.Generic.List<GoldStorage> goldStorage;
  public long id;
  public System.Collections.Generic.List<Inventory> inventories;
  public System.Collections.Generic.List<Lab> labs;
  public int maxWorkerCount;
  public System.Collections.Generic.List<OilBarracks> oilBarracks;
  public System.Collections.Generic.List<OilDrill> oilDrills;
  public System.Collections.Generic.List<OilStorage> oilStorage;
  public System.Collections.Generic.List<TownHall> townHalls;
}
