/*
 * Plain data record for one board cell. It holds the grid position, the block `GameObject`,
 * colour, value, colour index, position, connected cells, bomb flag and tutorial and fall
 * settings. `ChangeDesp` updates a record in place and pushes the new row and column to the
 * block's `CubeController`.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubeDesp
{
  //此处设计行列索引的目的在于二维数组中row , col当前的索引值，与这个对象的row col始终同步
  //包括移动操作 和合并操作
  public int row, col;
  public GameObject cube;
  public Color _color;
  public int num;
  public List<RowCol> conRowColList;

  public Vector3 _position;
  public int colorIndex;

  public bool bombCube;
  public bool learnOption;
  public EnumModel.CubeFallType fallType;

  public CubeDesp()
  {

  }

  /// <summary>
  /// Leaves `conRowColList` null and `bombCube` false.
  /// </summary>
  public CubeDesp(int row, int col, GameObject cube, Color _color, int num, Vector3 _position, int colorIndex)
  {
    this.row = row;
    this.col = col;
    this.cube = cube;
    this._color = _color;
    this.num = num;
    this._position = _position;
    this.colorIndex = colorIndex;
  }

  public CubeDesp(int row, int col, GameObject cube, Color _color, int num, List<RowCol> conRowColList, Vector3 _position, int colorIndex, bool bombCube)
  {
    this.row = row;
    this.col = col;
    this.cube = cube;
    this._color = _color;
    this.num = num;
    this.conRowColList = conRowColList;
    this._position = _position;
    this.colorIndex = colorIndex;
    this.bombCube = bombCube;
  }

  /// <summary>
  /// Keeps `_position` unchanged. `cube` must be non-null and carry a `CubeController`, which
  /// receives the same row and column so that both stay in step.
  /// </summary>
  public void ChangeDesp(int row, int col, GameObject cube, Color _color, int num, List<RowCol> conRowColList, int colorIndex, bool bombCube)
  {
    this.row = row;
    this.col = col;
    this.cube = cube;
    this._color = _color;
    this.num = num;
    this.colorIndex = colorIndex;
    this.conRowColList = conRowColList;
    this.bombCube = bombCube;
    this.cube.GetComponent<CubeController>().row = row;
    this.cube.GetComponent<CubeController>().col = col;
  }
}
