/*
 * Adds a nullable floating-point column named PrevConsumption to the TrackValues table, and
 * removes it again when the migration is reverted. The migration is bound to OperatorDbContext,
 * and EF Core orders it among the project's other migrations by its id. BuildTargetModel describes
 * the whole entity model as it stands once this step is applied. That model lists every table,
 * column, key, index and relationship, and EF Core can compare it against the live model or other
 * migrations.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using OperatorApp.Infrastructure.DataAccess;

namespace Operator.Infrastructure.Migrations
{
    /// <summary>
    /// Binds the migration to OperatorDbContext, so the migrations tooling applies it only when
    /// that context's database is updated.
    /// </summary>
    [DbContext(typeof(OperatorDbContext))]
    [Migration("20230307084216_AddPrevConsumption")]
    public class AddPrevConsumption : Migration
    {
        /// <summary>
        /// Runs when the database is updated to or past this migration, and changes only the
        /// schema, not data.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable and has no default, existing TrackValues rows keep
            // their data and simply get NULL here. Code reading the column must therefore handle a
            // missing previous consumption.
            migrationBuilder.AddColumn<double>(
                name: "PrevConsumption",
                table: "TrackValues",
                nullable: true);
        }

        /// <summary>
        /// Runs when the database is rolled back to a migration before this one, and undoes exactly
        /// what Up added.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any PrevConsumption values that were stored since Up
            // ran.
            migrationBuilder.DropColumn(
                name: "PrevConsumption",
                table: "TrackValues");
        }
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
			#pragma warning disable 612, 618
            // Records which EF Core version produced this model snapshot.
            modelBuilder
                .HasAnnotation("ProductVersion", "3.1.25");

            // Each Entity block gives the columns, key and table name of one entity, and
            // relationships are added in a second pass further down.
            modelBuilder.Entity("DorroVik.SharedLayer.DataAccess.DbConfig", b =>
                {
                    // Integer keys marked ValueGeneratedOnAdd are filled by the database on
                    // insert, so new entities should leave them at zero.
                    b.Property<int>("DbConfigId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("ParamKey")
                        .HasColumnType("TEXT");

                    b.Property<string>("ParamValueStr")
                        .HasColumnType("TEXT");

                    b.HasKey("DbConfigId");

                    b.ToTable("configs");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.DataAccess.DbMeterPhotos", b =>
                {
                    b.Property<int>("DbMeterPhotosId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("MeterId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("MeterPhotoPath")
                        .HasColumnType("TEXT");

                    // Bool properties throughout are stored in INTEGER columns, because the store
                    // has no separate boolean type.
                    b.Property<bool>("Sended")
                        .HasColumnType("INTEGER");

                    b.HasKey("DbMeterPhotosId");

                    b.ToTable("Photos");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.DataAccess.DbParameter", b =>
                {
                    b.Property<int>("DbParameterId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("ParamKey")
                        .HasColumnType("TEXT");

                    b.Property<string>("ParamValue")
                        .HasColumnType("TEXT");

                    b.HasKey("DbParameterId");

                    b.ToTable("Parameters");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackMan", b =>
                {
                    b.Property<int>("TrackManId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("ManId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.HasKey("TrackManId");

                    b.ToTable("TrackMans");
                });

            // TrackMeter maps to the Meters table and holds one meter's flags, identifiers and
            // descriptive text.
            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackMeter", b =>
                {
                    b.Property<int>("TrackMeterId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AccessDeniedCustomer")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AccessDeniedObjective")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Address")
                        .HasColumnType("TEXT");

                    b.Property<string>("Comment")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Completed")
                        .HasColumnType("INTEGER");

                    b.Property<string>("EnterComment")
                        .HasColumnType("TEXT");

                    b.Property<bool>("IgnoreWarnings")
                        .HasColumnType("INTEGER");

                    b.Property<int>("MeterAccess")
                        .HasColumnType("INTEGER");

                    b.Property<int>("MeterId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("MeterStatus")
                        .HasColumnType("INTEGER");

                    b.Property<string>("ModelName")
                        .HasColumnType("TEXT");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<string>("ParamTypes")
                        .HasColumnType("TEXT");

                    // This nullable column is a foreign key to TreeObjects. Its name is formed
                    // from the ParentObject navigation plus the TrackObject key, and the
                    // relationship block near the end wires it up.
                    b.Property<int?>("ParentObjectTrackObjectId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Passed")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("SealStatus")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Sended")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SerialNum")
                        .HasColumnType("TEXT");

                    b.Property<int>("TariffCount")
                        .HasColumnType("INTEGER");

                    b.HasKey("TrackMeterId");

                    // Each foreign-key column gets its own index, so that lookups of dependents by
                    // parent do not scan the whole table.
                    b.HasIndex("ParentObjectTrackObjectId");

                    b.ToTable("Meters");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackObject", b =>
                {
                    b.Property<int>("TrackObjectId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Address")
                        .HasColumnType("TEXT");

                    b.Property<int>("MetersCount")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<int>("ObjectId")
                        .HasColumnType("INTEGER");

                    // Nullable link from an object to its task, wired up below as the Task and
                    // Objects pair.
                    b.Property<int?>("TaskTrackTaskId")
                        .HasColumnType("INTEGER");

                    b.HasKey("TrackObjectId");

                    b.HasIndex("TaskTrackTaskId");

                    b.ToTable("TreeObjects");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackProperty", b =>
                {
                    b.Property<int>("TrackPropertyId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("MeterId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("NeedShow")
                        .HasColumnType("INTEGER");

                    b.Property<string>("PropertyName")
                        .HasColumnType("TEXT");

                    b.Property<string>("PropertyValue")
                        .HasColumnType("TEXT");

                    b.Property<int?>("TrackMeterId")
                        .HasColumnType("INTEGER");

                    b.HasKey("TrackPropertyId");

                    b.HasIndex("TrackMeterId");

                    b.ToTable("Properties");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackTask", b =>
                {
                    b.Property<int>("TrackTaskId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("CalcBackground")
                        .HasColumnType("INTEGER");

                    b.Property<int>("CompletedCount")
                        .HasColumnType("INTEGER");

                    // DateTime properties are stored as TEXT, while the nullable PrevDateValue on
                    // TrackValue may hold NULL.
                    b.Property<DateTime>("CreatedTime")
                        .HasColumnType("TEXT");

                    b.Property<int?>("DbManTrackManId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("PassedCount")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("SynchronizedTime")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("TaskBegin")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("TaskBeginFact")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("TaskEnd")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("TaskEndFact")
                        .HasColumnType("TEXT");

                    b.Property<int>("TaskId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("TaskName")
                        .HasColumnType("TEXT");

                    b.HasKey("TrackTaskId");

                    b.HasIndex("DbManTrackManId");

                    b.ToTable("Tasks");
                });

            // TrackValue maps to TrackValues, the table Up alters. Value, PrevValue and now
            // PrevConsumption are nullable doubles stored as REAL.
            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackValue", b =>
                {
                    b.Property<int>("TrackValueId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("DataType")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("DateValue")
                        .HasColumnType("TEXT");

                    b.Property<int?>("MeterTrackMeterId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ParamCode")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ParamTypeCode")
                        .HasColumnType("INTEGER");

                    // This entry must match the column Up adds, in name, type and nullability. A
                    // mismatch would make EF Core see a pending model change and generate a new
                    // migration for it.
                    b.Property<double?>("PrevConsumption")
                        .HasColumnType("REAL");

                    b.Property<DateTime?>("PrevDateValue")
                        .HasColumnType("TEXT");

                    b.Property<double?>("PrevValue")
                        .HasColumnType("REAL");

                    b.Property<bool>("Synchronized")
                        .HasColumnType("INTEGER");

                    b.Property<string>("TariffName")
                        .HasColumnType("TEXT");

                    b.Property<int>("TariffNumber")
                        .HasColumnType("INTEGER");

                    b.Property<double?>("Value")
                        .HasColumnType("REAL");

                    b.HasKey("TrackValueId");

                    b.HasIndex("MeterTrackMeterId");

                    b.ToTable("TrackValues");
                });

            // Relationships are declared after all entities exist, because each one refers to two
            // entities by name.
            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackMeter", b =>
                {
                    // A TrackMeter may belong to one TrackObject, which lists it under Meters. The
                    // relationship is optional because the foreign key is nullable, so a meter row
                    // can exist without a parent object.
                    b.HasOne("DorroVik.SharedLayer.Models.TrackObject", "ParentObject")
                        .WithMany("Meters")
                        .HasForeignKey("ParentObjectTrackObjectId");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackObject", b =>
                {
                    // Optional link from TrackObject to TrackTask, which exposes its objects as
                    // the Objects collection.
                    b.HasOne("DorroVik.SharedLayer.Models.TrackTask", "Task")
                        .WithMany("Objects")
                        .HasForeignKey("TaskTrackTaskId");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackProperty", b =>
                {
                    // The null navigation name means TrackProperty has no reference back to its
                    // meter, and the link is reachable only through TrackMeter.Properties, using
                    // the shadow column TrackMeterId.
                    b.HasOne("DorroVik.SharedLayer.Models.TrackMeter", null)
                        .WithMany("Properties")
                        .HasForeignKey("TrackMeterId");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackTask", b =>
                {
                    // Ties each task to an optional TrackMan through DbManTrackManId, and TrackMan
                    // lists its tasks under the dbTasks collection.
                    b.HasOne("DorroVik.SharedLayer.Models.TrackMan", "DbMan")
                        .WithMany("dbTasks")
                        .HasForeignKey("DbManTrackManId");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackValue", b =>
                {
                    // A TrackMeter's readings are exposed as TariffValues and link back through
                    // the optional Meter reference, so a TrackValue row with a NULL
                    // MeterTrackMeterId belongs to no meter.
                    b.HasOne("DorroVik.SharedLayer.Models.TrackMeter", "Meter")
                        .WithMany("TariffValues")
                        .HasForeignKey("MeterTrackMeterId");
                });
#pragma warning restore 612, 618
        }
    }
}
