/*
 * Looks up memory-piece master rows by type with a linear scan of WebAPI._MasterMemoryPieceData
 * and returns the first match. A miss logs a warning and gives null, and the name helper turns
 * that into a fallback string.
 */
using Prirerex;

namespace GeneDB
{
    public class MasterMemoryPiece
    {
        public MasterMemoryPiece() {}

        static public WebAPIData.MasterMemoryPieceList ByMemoryPieceType( int type )
        {
            if( WebAPI._MasterMemoryPieceData != null )
            {
                // The first row with a matching type is returned, so a later duplicate is never
                // reached.
                foreach(var row in WebAPI._MasterMemoryPieceData.master_memory_piece_list )
                {
                    if( row.memory_piece_type == type ) return row;
                }
            }

            Log.Warning( "type:{0} に対応するキオクは無い", type );
            return null;
        }

        static public string GetMemoryPieceName( int type )
        {
            WebAPIData.MasterMemoryPieceList row = ByMemoryPieceType( type );
            if( row != null ) return row.memory_piece_name;
            // Fallback for a missing type; for example, type 7 gives "Unknown:7".
            return "Unknown:" + type.ToString();
        }
    }
}
