/*
 * Rewrites one Text element in LateUpdate, after the GameManager's Update has run that frame, to
 * show stats for a unit or a terrain. The option string picks what is shown: the selected unit's
 * stats or terrain, or the unit or terrain under the board cursor. The selected views clear the
 * text when nothing is selected, and an unknown option prints a message every frame.
 */
using UnityEngine;
using UnityEngine.UI;
namespace AssemblyCSharp
{
	public class UIController: MonoBehaviour
	{
		public Text textElement;
		public GameManager gameManager;
		public string option;
		private Tile tileCursor;
		private Tile tileSelected;
	
		public UIController(){

		}
		void LateUpdate()
		{
			if(option == "selectedUnit")
			{
				if(gameManager.boardScript.unitSelected != null)
				{
					// The tile is looked up in Map using the coordinates of the unit's own
					// position tile.
					tileSelected = gameManager.boardScript.Map[gameManager.boardScript.unitSelected.getPosition().getX(), gameManager.boardScript.unitSelected.getPosition().getY()].tile;
					setSelectedUnitInfo();
				}else
				{
					textElement.text = "";
				}
			}else if(option == "selectedTerrain")
			{
				if(gameManager.boardScript.unitSelected != null)
				{
					tileSelected = gameManager.boardScript.Map[gameManager.boardScript.unitSelected.getPosition().getX(), gameManager.boardScript.unitSelected.getPosition().getY()].tile;
					setSelectedTerrainInfo();
				}else
				{
					textElement.text = "";
				}
			}else if(option == "cursorUnit")
			{
				// The cursor's world position is cast to int, which truncates toward zero, to
				// index Map, so the cursor must sit on whole grid coordinates inside the board.
				tileCursor = gameManager.boardScript.Map[(int)gameManager.boardScript.cursor.transform.position.x, (int)gameManager.boardScript.cursor.transform.position.y].tile;
				
				if(tileCursor.getUnit() != null)
				{	
					setCursorUnitInfo();
				}else
				{
					textElement.text = "";
				}
			}else if(option == "cursorTerrain")
			{
				tileCursor = gameManager.boardScript.Map[(int)gameManager.boardScript.cursor.transform.position.x, (int)gameManager.boardScript.cursor.transform.position.y].tile;
				setCursorTerrainInfo();	
			}else{
				print("Wrong option");
			}
		}
		private void setCursorUnitInfo()
		{
			textElement.text = tileCursor.getUnit().getClass()+"\n"+tileCursor.getUnit().getCurrentHP()+" HP\n"+tileCursor.getUnit().getAtk()+" ATK\n"+tileCursor.getUnit().getDef()+" DEF\n"+tileCursor.getUnit().getMovement()+" MOV\n"+tileCursor.getUnit().getRange()+" RNG\n";
		}
		private void setCursorTerrainInfo()
		{
			// For water this shows "water", "-1 DEF" and "-3 MOV" on separate lines.
			textElement.text = tileCursor.getTerrain().Type+"\n"+tileCursor.getTerrainDef()+" DEF\n-"+ tileCursor.getMoveRed() +" MOV\n";
		}
		private void setSelectedUnitInfo()
		{
			textElement.text = tileSelected.getUnit().getClass()+"\n"+tileSelected.getUnit().getCurrentHP()+" HP\n"+tileSelected.getUnit().getAtk()+" ATK\n"+tileSelected.getUnit().getDef()+" DEF\n"+tileSelected.getUnit().getMovement()+" MOV\n"+tileSelected.getUnit().getRange()+" RNG\n";
		}
		private void setSelectedTerrainInfo()
		{
			textElement.text = tileSelected.getTerrain().Type+"\n"+tileSelected.getTerrainDef()+" DEF\n-"+ tileSelected.getMoveRed() +" MOV\n";
		}
	}
}
